using Microsoft.Win32;
using System;

namespace CommonUtils
{
    public class RegTabelHelper
    {

        /// <summary>
        /// 返回注册表的主项
        /// </summary>
        /// <param name="RegRoot">注册表的主节点</param>
        public static RegistryKey OpenRegRootKey(string RegRoot)
        {
            RegistryKey regRootKey = null;
            switch (RegRoot)
            {
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    regRootKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    regRootKey = Registry.CurrentUser;
                    break;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    //LocalMachine:HKEY_LOCAL_MACHINE
                    regRootKey = Registry.LocalMachine;
                    break;
                case "HKEY_USERS":
                case "HKUS":
                    //System.UserKey:HKEY_USERS
                    regRootKey = Registry.Users;
                    break;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    //System.CurrentConfig:HKEY_CURRENT_CONFIG
                    regRootKey = Registry.CurrentConfig;
                    break;
                default:
                    regRootKey = null;
                    break;
            }
            return regRootKey;
        }


        /// <summary>
        /// 创建子项
        /// </summary>
        /// <param name="RegPath">子项路径</param>
        /// <param name="key">主节点的权限对象</param>
        public static RegistryKey CreateRegSubKey(RegistryKey key, string RegPath)
        {
            RegistryKey retRegistry = null;
            try
            {
                // This opens the subkey if it already exists, otherwise creates it. Any failure,
                // such as access denied, returns null instead of throwing.
                retRegistry = key.CreateSubKey(RegPath);
            }
            catch (System.Exception)
            {
                retRegistry = null;
            }


            return retRegistry;

        }


        /// <summary>
        /// 打开子项
        /// </summary>
        /// <param name="RegPath">子项路径</param>
        /// <param name="key">子项的权限对象</param>
        /// <param name="isWrite">打开时是否有读写权限</param>
        public static RegistryKey OpenRegSubKey(RegistryKey key, string RegPath, bool isWrite)
        {
            RegistryKey retRegistry = null;
            try
            {
                // A missing subkey returns null. Unlike CreateRegSubKey, exceptions are rethrown
                // here.
                retRegistry = key.OpenSubKey(RegPath, isWrite);
            }
            catch (System.Exception)
            {
                retRegistry = null;
                throw;
            }
            return retRegistry;
        }

        /// <summary>
        /// 删除子项
        /// </summary>
        /// <param name="RegPath">子项路径</param>
        /// <param name="key">主节点的权限对象</param>
        public static bool DeleteRegSubKey(RegistryKey key, string RegPath, bool throwOnMissingSubKey)
        {
            // This deletes the whole subtree; a missing subkey throws only when
            // throwOnMissingSubKey is true. The key is closed afterwards, so the caller must not
            // use it again.
            key.DeleteSubKeyTree(RegPath, throwOnMissingSubKey);
            key.Close();
            return true;
        }


        /// <summary>
        /// 创建键和键值
        /// </summary>
        /// <param name="key">子项的权限对象</param>
        /// <param name="keyvalue">键值</param>
        /// <param name="value">添加的值</param>
        /// <param name="type">添加值的类型</param>

        public static bool CreateRegKey(RegistryKey key, string keyvalue, string value, RegistryValueKind type = RegistryValueKind.String)
        {
            // The key must have been opened writable, otherwise SetValue throws.
            key.SetValue(keyvalue, value, type);
            return true;
        }

        /// <summary>
        /// 获取当前键的键值
        /// </summary>
        /// <param name="key">子项的权限对象</param>
        /// <param name="keyvalue">键值</param>

        public static string GetKeyValue(RegistryKey key, string keyvalue)
        {

            // A missing value makes GetValue return null, and so this returns null.
            return key.GetValue(keyvalue)?.ToString();
        }
    }
}
