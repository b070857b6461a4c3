using System.Linq;
using System.ServiceProcess;
using System.Management;
using System;
using System.Security.Permissions;
using System.Security;

namespace Hobbyist_Core
{
    /// <summary>
    /// Static wrappers over ServiceController and WMI Win32_Service for querying, starting,
    /// stopping and changing the start mode of services.
    /// </summary>
    public static class ServiceHelper
    {
        private enum StartupState
        {
            Unknown = 0,
            Disabled = 1,
            Enabled = 2,
            Refused = 3,
            Error = 4
        }

        public enum ServiceAction
        {
            Start,
            Restart,
            Stop
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added in front of a
        /// quote is not doubled again. For example, a'b\c becomes a\'b\\c. A null value returns
        /// null, which the string concatenation below turns into an empty name.
        /// </summary>
        private static string EscapeWqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        public static bool Running(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("Param cannot be null or empty!", "serviceName");
            }

            // This matches by substring, not by exact name, and the first match in GetServices
            // order wins.
            var services = ServiceController.GetServices().Where(controller => controller.ServiceName.Contains(serviceName)).ToList();
            if (services.Count == 0)
            {
                return false;
            }

            var service = services[0];
            // A service that is still starting is reported as running.
            return service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending;
        }

        public static bool IsAutostartEnabled(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("Param cannot be null or empty!", "serviceName");
            }

            try
            {
                // Demanding an unrestricted permission set throws SecurityException under partial
                // trust. That exception is caught below and read as "not autostart".
                var permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Demand();
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Service WHERE Name='" + EscapeWqlValue(serviceName) + "'");

                foreach (ManagementBaseObject baseObject in searcher.Get())
                {
                    // Only the first row is read. WMI reports the mode as "Auto" here, while
                    // ChangeStartMode expects "Automatic".
                    return baseObject["StartMode"].ToString() == "Auto";
                }

                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (Exception)
            {
                // Any WMI failure, including a missing StartMode, also reads as "not autostart".
                return false;
            }
        }

        /// <summary>
        /// Sets the start mode through the WMI ChangeStartMode method on the local machine. The
        /// method's return code is discarded, so a refused change goes unnoticed.
        /// </summary>
        public static void SetServiceStartupType(string serviceName, bool autoStartEnabled)
        {
            var svcPath = new ManagementPath();
            svcPath.Server = Environment.MachineName;
            svcPath.NamespacePath = @"root\CIMV2";
            svcPath.RelativePath = "Win32_Service.Name='" + EscapeWqlValue(serviceName) + "'";

            using (var svc = new ManagementObject(svcPath))
            {
                var inputParam = svc.GetMethodParameters("ChangeStartMode");
                inputParam["startmode"] = autoStartEnabled ? "Automatic" : "Manual";
                svc.InvokeMethod("ChangeStartMode", inputParam, null);
            }
        }

        public static void SetRunningState(string serviceName, ServiceAction action)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("Param cannot be null or empty!", "serviceName");
            }

            // Unlike Running and Start, this lookup needs the exact service name. An unknown name
            // does nothing.
            var services = ServiceController.GetServices().Where(controller => controller.ServiceName == serviceName).ToList();
            if (services.Count == 0)
            {
                return;
            }

            var service = services[0];

            try
            {
                // Start and Stop also persist the choice as Automatic or Manual, so it survives a
                // reboot. Restart leaves the start mode unchanged.
                if (action == ServiceAction.Start && service.Status != ServiceControllerStatus.Running)
                {
                    service.Start();
                    SetServiceStartupType(serviceName, true);
                }
                else if (action == ServiceAction.Stop && service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                    SetServiceStartupType(serviceName, false);
                }
                else if (action == ServiceAction.Restart)
                {
                    // Stop throws on a stopped service, which would skip the start.
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                    }
                    // Start throws while the service is still stop-pending, so the code waits for
                    // Stopped first. This wait has no timeout.
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                    service.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Every failure inside SetRunningState is swallowed, so callers cannot tell whether the
        /// restart happened.
        /// </summary>
        public static void RestartService(string serviceName)
        {
            SetRunningState(serviceName, ServiceAction.Restart);
        }

        public static void StopService(string serviceName)
        {
            SetRunningState(serviceName, ServiceAction.Stop);
        }

        /// <summary>
        /// Returns Unknown when no service row matches, Refused under partial trust, and Error on
        /// any other failure.
        /// </summary>
        private static StartupState getState(string name)
        {

            StartupState retval = StartupState.Unknown;
            try
            {
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
                permissions.Demand();
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Service WHERE Name='" + EscapeWqlValue(name) + "'");

                foreach (ManagementObject svc in searcher.Get())
                {
                    if (svc["StartMode"].ToString() == "Disabled")
                        retval = StartupState.Disabled;
                    else
                        retval = StartupState.Enabled;
                }

                return retval;
            }

            catch (System.Security.SecurityException)
            {
                return StartupState.Refused;
            }
            catch (Exception)
            {
                return StartupState.Error;
            }

        }

        public static bool Start(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("Param cannot be null or empty!", "serviceName");
            }

            var services = ServiceController.GetServices().Where(controller => controller.ServiceName.Contains(serviceName)).ToList();
            if (services.Count == 0)
            {
                return false;
            }

            var service = services[0];
            try
            {
                // A disabled service cannot be started, so its mode is switched to Automatic
                // first. Failures here are ignored and the start is attempted anyway.
                if (getState(service.ServiceName) == StartupState.Disabled)
                {
                    using (var svc = new ManagementObject(new ManagementPath(string.Format("Win32_Service.Name='{0}'", EscapeWqlValue(service.ServiceName)))))
                    {
                        svc.InvokeMethod("ChangeStartMode", new object[] { "Automatic" });
                    }
                }
            }
            catch { }

            // If the service is already running or starting, the method returns true without
            // calling Start.
            if (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending)
            {
                return true;
            }

            try
            {
                // InvalidOperationException, for example when the service cannot be started, is
                // ignored. The status checks below decide the result.
                service.Start();
            }
            catch (InvalidOperationException) { }

            try
            {
                // Waits at most 10 seconds. A timeout is swallowed, and a service still pending
                // after that still counts as started.
                service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
            }
            catch { }

            if (service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.StartPending)
            {
                return true;
            }

            return false;
        }
    }
}
