using System;
using NetFwTypeLib;

namespace Hobbyist_Core
{
    /// <summary>
    /// Lets programs through the Windows firewall: authorized applications of the current profile
    /// before Vista, rules of the firewall policy from Vista on. COM failures go to the caller.
    /// </summary>
    public static class Firewall
    {
        private static object Create(string progId)
        {
            return Activator.CreateInstance(Type.GetTypeFromProgID(progId, true));
        }

        private static INetFwProfile CurrentProfile()
        {
            return ((INetFwMgr)Create("HNetCfg.FwMgr")).LocalPolicy.CurrentProfile;
        }

        private static INetFwRules Rules()
        {
            return ((INetFwPolicy2)Create("HNetCfg.FwPolicy2")).Rules;
        }

        /// <summary>
        /// Adds an entry for the program at path unless one for that path is already there.
        /// </summary>
        public static void Allow(string path, string name)
        {
            if (OSVersion.OlderThanVista())
            {
                var applications = CurrentProfile().AuthorizedApplications;
                foreach (INetFwAuthorizedApplication existing in applications)
                {
                    if (string.Equals(existing.ProcessImageFileName, path, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                var application = (INetFwAuthorizedApplication)Create("HNetCfg.FwAuthorizedApplication");
                application.Name = name;
                application.ProcessImageFileName = path;
                application.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                application.Enabled = true;
                applications.Add(application);
                return;
            }
            var rules = Rules();
            foreach (INetFwRule existing in rules)
            {
                if (string.Equals(existing.ApplicationName, path, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
            var rule = (INetFwRule)Create("HNetCfg.FWRule");
            rule.Name = name;
            rule.Description = name;
            rule.ApplicationName = path;
            rule.InterfaceTypes = "All";
            rule.Enabled = true;
            rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            rules.Add(rule);
        }

        /// <summary>
        /// Enables every entry whose name contains "Bonjour", as Bonjour's installer may leave them
        /// disabled.
        /// </summary>
        public static void AllowBonjour()
        {
            if (OSVersion.OlderThanVista())
            {
                foreach (INetFwAuthorizedApplication application in CurrentProfile().AuthorizedApplications)
                {
                    if (application.Name != null && application.Name.Contains("Bonjour"))
                    {
                        application.Enabled = true;
                    }
                }
                return;
            }
            foreach (INetFwRule rule in Rules())
            {
                if (rule.Name != null && rule.Name.Contains("Bonjour"))
                {
                    rule.Enabled = true;
                }
            }
        }
    }
}
