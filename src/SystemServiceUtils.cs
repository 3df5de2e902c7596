/*
 * Controls Windows services by combining raw advapi32 calls with ServiceController. StartService
 * opens the local service control manager, locks its database, opens the named service for
 * configuration, switches it to an automatically started own-process interactive service, then
 * starts it and waits for Running; each handle it obtained is released in the finally block.
 * StartServiceA skips the configuration step and only asks ServiceController to start a service
 * that is not Running, without waiting. Both report failure as false rather than throwing.
 */
using System;




using System.Runtime.InteropServices;

using System.ServiceProcess;



namespace CommonUtils
{
/// <summary>

/// 系统服务控制

/// </summary>

public static class SystemServiceUtils

{

    /// <summary>
    /// Standard rights bits, combined into SERVICE_ALL_ACCESS and SC_MANAGER_ALL_ACCESS below.
    /// </summary>
    public const int STANDARD_RIGHTS_REQUIRED = 0xF0000;



    /// <summary>
    /// Passed as dwErrorControl so ChangeServiceConfigA keeps the service's current error-control
    /// setting.
    /// </summary>
    public const int SERVICE_NO_CHANGE = -1;

    public static string KEY_PATH = @"\SYSTEM\CurrentControlSet\Services\";

    /// <summary>
    /// Rights asked for when opening a service; each member is a separate bit, so
    /// SERVICE_ALL_ACCESS is their OR with the standard rights. StartService asks only for
    /// SERVICE_CHANGE_CONFIG.
    /// </summary>
    public enum ACCESS_TYPE : int

    {

        SERVICE_QUERY_CONFIG = 1,

        SERVICE_CHANGE_CONFIG = 2,

        SERVICE_QUERY_STATUS = 4,

        SERVICE_ENUMERATE_DEPENDENTS = 8,

        SERVICE_START = 16,

        SERVICE_STOP = 32,

        SERVICE_PAUSE_CONTINUE = 64,

        SERVICE_INTERROGATE = 128,

        SERVICE_USER_DEFINED_CONTROL = 256,

        SERVICE_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG |

            SERVICE_CHANGE_CONFIG | SERVICE_QUERY_STATUS |

            SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START | SERVICE_STOP |

            SERVICE_PAUSE_CONTINUE | SERVICE_INTERROGATE |

            SERVICE_USER_DEFINED_CONTROL)

    }



    public enum ServiceControlManagerType : int

    {

        SC_MANAGER_CONNECT = 1,

        SC_MANAGER_CREATE_SERVICE = 2,

        SC_MANAGER_ENUMERATE_SERVICE = 4,

        SC_MANAGER_LOCK = 8,

        SC_MANAGER_QUERY_LOCK_STATUS = 16,

        SC_MANAGER_MODIFY_BOOT_CONFIG = 32,

        /// <summary>
        /// Uses + instead of |, which gives the same mask because every term is a distinct bit:
        /// 0xF0000 + 1 + 2 + 4 + 8 + 16 + 32 = 0xF003F.
        /// </summary>
        SC_MANAGER_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED + SC_MANAGER_CONNECT +

                SC_MANAGER_CREATE_SERVICE + SC_MANAGER_ENUMERATE_SERVICE +

                SC_MANAGER_LOCK + SC_MANAGER_QUERY_LOCK_STATUS +

                SC_MANAGER_MODIFY_BOOT_CONFIG)

    }



    /// <summary>
    /// Flag values; StartService ORs SERVICE_WIN32_OWN_PROCESS and SERVICE_INTERACTIVE_PROCESS,
    /// giving 16 | 256 = 272.
    /// </summary>
    public enum ServiceType : int

    {

        SERVICE_KERNEL_DRIVER = 1,

        SERVICE_FILE_SYSTEM_DRIVER = 2,

        SERVICE_WIN32_OWN_PROCESS = 16,

        SERVICE_WIN32_SHARE_PROCESS = 32,

        SERVICE_INTERACTIVE_PROCESS = 256,

        SERVICETYPE_NO_CHANGE = -1

    }



    public enum ServiceStartType : int

    {

        SERVICE_BOOT_START = 0,

        SERVICE_SYSTEM_START = 1,

        SERVICE_AUTO_START = 2,

        SERVICE_DEMAND_START = 3,

        SERVICE_DISABLED = 4,

        SERVICESTARTTYPE_NO_CHANGE = -1

    }



    /// <summary>
    /// Null strings leave the binary path, load order group, dependencies, account, password and
    /// display name as they are; StartService supplies only the type, start type and error control
    /// arguments.
    /// </summary>
    [DllImport("advapi32.dll",

        EntryPoint = "ChangeServiceConfigA", SetLastError = true)]

    public static extern bool ChangeServiceConfigA(

            int hService,

            ServiceType dwServiceType,

            int dwStartType,

            int dwErrorControl,

            string lpBinaryPathName,

            string lpLoadOrderGroup,

            int lpdwTagId,

            string lpDependencies,

            string lpServiceStartName,

            string lpPassword,

            string lpDisplayName);



    [DllImport("advapi32.dll",

        EntryPoint = "OpenServiceA", SetLastError = true)]

    public static extern int OpenServiceA(

            int hSCManager,

            string lpServiceName,

            ACCESS_TYPE dwDesiredAccess);



    /// <summary>
    /// Null machine and database names open the active service database of the local computer.
    /// </summary>
    [DllImport("advapi32.dll",

        EntryPoint = "OpenSCManagerA", SetLastError = true)]

    public static extern int OpenSCManagerA(

            string lpMachineName,

            string lpDatabaseName,

            ServiceControlManagerType dwDesiredAccess);

    //LockServiceDatabase()  

    [DllImport("advapi32.dll",

        EntryPoint = "LockServiceDatabase", SetLastError = true)]

    public static extern int LockServiceDatabase(

            int hSCManager);



    //UnlockServiceDatabase()  

    [DllImport("advapi32.dll",

        EntryPoint = "UnlockServiceDatabase", SetLastError = true)]

    public static extern bool UnlockServiceDatabase(

            int hSCManager);



    [DllImport("advapi32.dll",

        EntryPoint = "CloseServiceHandle", SetLastError = true)]

    public static extern bool CloseServiceHandle(

            int hSCObject);

    //FormatMessage()  

    [DllImport("Kernel32.dll", EntryPoint = "FormatMessage")]

    public static extern int FormatMessage(

            int flag,

            ref IntPtr source,

            int msgid,

            int langid,

            ref string buf,

            int size,

            ref IntPtr args);



    /// <summary>  

    /// 启动服务  

    /// </summary>  

    /// <param name="serviceName"></param>  

    public static bool StartService(string serviceName)

    {

        // A null or empty name is treated as nothing to start and reported as success.
        if (string.IsNullOrEmpty(serviceName))

        {

            return true;

        }

        int handle = 0;

        int sc_handle = 0;

        int sclh = 0;

        try
        {

            //得到服务数据库的句柄  

            sc_handle = OpenSCManagerA(null, null, ServiceControlManagerType.SC_MANAGER_ALL_ACCESS);

            // OpenSCManager returns zero on failure, which the < 1 test catches.
            if (sc_handle < 1)

            {

                throw (new Exception("不能打开服务管理器."));

            }

            // The lock is held while the service configuration is changed and is released in
            // finally.
            sclh = LockServiceDatabase(sc_handle);

            if (sclh < 1)

            {

                throw new Exception("不能锁定服务管理器.");

            }

            //找出服务名  

            handle = OpenServiceA(sc_handle, serviceName, ACCESS_TYPE.SERVICE_CHANGE_CONFIG);

            if (handle < 1)

            {

                throw (new Exception("不能打开服务进行修改."));

            }

            // Makes the service start automatically from now on, in addition to starting it below.
            if (!ChangeServiceConfigA(handle,

                ServiceType.SERVICE_WIN32_OWN_PROCESS | ServiceType.SERVICE_INTERACTIVE_PROCESS,

                (int)ServiceStartType.SERVICE_AUTO_START,

                 SERVICE_NO_CHANGE, null, null, 0, null, null, null, null))

            {

                throw (new Exception("不能改变服务设置."));

            }

            ServiceController controller = new ServiceController(serviceName);

            // Only a Stopped or StopPending service is started; one already Running, starting or
            // paused is left alone.
            if (controller.Status.Equals(ServiceControllerStatus.Stopped) ||

                controller.Status.Equals(ServiceControllerStatus.StopPending))

            {

                controller.Start();

                // A service that has not reached Running within 30 seconds makes this throw, and so
                // the call returns false.
                controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));

            }

            controller.Refresh();

        }
        catch (System.Exception)
        {

            return false;

        }
        finally
        {

            // Handles are released in reverse order of acquisition, each only if it was obtained,
            // so an exception thrown partway through still frees what was opened.
            if (handle > 0)

            {

                CloseServiceHandle(handle);

            }

            if (sclh > 0)

            {

                UnlockServiceDatabase(sclh);

            }

            if (sc_handle != 0)

            {

                CloseServiceHandle(sc_handle);

            }

        }

        return true;

    }



    /// <summary>
    /// Start is only requested, not awaited, so true means the request was sent, not that the
    /// service is running; a missing service or failed start gives false.
    /// </summary>
    public static bool StartServiceA(string serviceName)

    {

        try
        {

            ServiceController controller = new ServiceController(serviceName);

            if (controller.Status != ServiceControllerStatus.Running)
            {

                controller.Start();

            }

        }
        catch (System.Exception)
        {

            return false;

        }

        return true;

    }





}

}
