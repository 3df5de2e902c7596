using System;
using CommonUtils;

namespace Example
{
    /// <summary>
    /// Packs the folder named on the command line into "folder-packed.zip" beside it, then unpacks
    /// it into "folder-packed" (UnZip's default), printing each progress report.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string folder = args[0].TrimEnd('\\', '/');
            string archive = folder + "-packed.zip";
            ZipHelper.InZip(folder, archive);
            ZipHelper.ReportProgress += (percent, file) => Console.WriteLine(percent + "% " + file);
            ZipHelper.UnZip(archive);
            Console.WriteLine("unpacked beside " + archive + "; progress log under " + Log.LogRootPath);
        }
    }
}
