using System.IO;

namespace CommonUtils
{
    /// <summary>
    /// 文件操作工具类
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// 获取不带扩展名的文件名
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static string GetFileNameNoneExt(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath);
        }

        /// <summary>
        /// 复制文件，目标已存在时覆盖
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        /// <param name="destFile">目标文件</param>
        public static void Copy(string sourceFile, string destFile)
        {
            File.Copy(sourceFile, destFile, true);
        }

        /// <summary>
        /// 创建文件所在的目录
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void CreatFilePath(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
