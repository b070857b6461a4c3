using System;
using System.Diagnostics;
using System.Security.Principal;

namespace Hobbyist_Core
{
    /// <summary>
    /// Helpers for User Account Control elevation.
    /// </summary>
    public static class UACService
    {
        /// <summary>
        /// The "runas" verb shows the elevation prompt. additionalArguments is appended directly
        /// after "ignoreinstance" with no separator, so callers supply their own leading space.
        /// Declining the prompt throws, which returns false.
        /// </summary>
        public static bool RunElevated(string fileName, string additionalArguments = "")
        {
            // Needed thanks to the UAC system in Vista/Windows 7
            var info = new ProcessStartInfo
            {
                Verb = "runas",
                FileName = fileName,
                Arguments = "ignoreinstance" + additionalArguments
            };
            try
            {
                Process.Start(info);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the current token is not in the Administrators role, or when no
        /// identity is available. Under UAC a filtered administrator token also yields true.
        /// </summary>
        public static bool NeedUAC()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                if (identity != null)
                {
                    var principal = new WindowsPrincipal(identity);

                    return principal.IsInRole(WindowsBuiltInRole.Administrator) == false;
                }
            }
            return true;
        }
    }
}
