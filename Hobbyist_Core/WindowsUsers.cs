using System.Collections.Generic;
using System.Management;

namespace Hobbyist_Core
{
    public class WindowsUsers
    {
        /// <summary>
        /// The names of this computer's local user accounts, read from WMI.
        /// </summary>
        public List<string> WindowsUsersList
        {
            get
            {
                var names = new List<string>();
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_UserAccount WHERE LocalAccount = True"))
                {
                    foreach (ManagementBaseObject account in searcher.Get())
                    {
                        names.Add(account["Name"].ToString());
                    }
                }
                return names;
            }
        }
    }
}
