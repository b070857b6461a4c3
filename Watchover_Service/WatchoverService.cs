/*
 * Runs the Windows service that hosts the shared WebServer singleton. On start it adds firewall
 * rules for the service executable, the path returned by GetMDNSResponderPath and Bonjour, then
 * starts the server. It stops the server on stop and around suspend, and restarts it after a
 * denied suspend or a resume. LogHelper's file name is set at the top of OnStart.
 */
using Hobbyist_Core;
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using Watchover_Core;
using SettingsService = Watchover_Core.SettingsService;

namespace Watchover_Service
{
    public sealed class WatchoverService : ServiceBase
    {
        private System.ComponentModel.IContainer components;

        public WatchoverService()
        {
            // InitializeComponent sets ServiceName to "Service1", so it must run before the next
            // line, which replaces that name.
            this.InitializeComponent();
            ServiceName = "Watchover Service";
            EventLog.Log = "Watchover Service";
            // Power events must be enabled here, or OnPowerEvent is never called.
            CanHandlePowerEvent = true;
            CanHandleSessionChangeEvent = false;
            CanPauseAndContinue = false;
            CanShutdown = true;
            CanStop = true;
        }

        protected override void OnStart(string[] args)
        {
            // Set before the first LogMessage call so that every later message uses the service
            // log path.
            LogHelper.LogFileName = PathHelper.LogPath;
            LogHelper.LogMessage("Starting Watchover Service");
            // A failure in any firewall step is logged and dropped, so the web server still
            // starts. A throw skips the Allow calls after the failing one.
            try
            {
                Firewall.Allow(PathHelper.ServicePath, "Watchover Service");
                Firewall.Allow(SettingsService.ApplicationSettings.GetMDNSResponderPath(), "Watchover Bonjour Service");
                Firewall.AllowBonjour();
            }
            catch (Exception ex)
            {
                LogHelper.LogMessage("Firewall exception occured: " + ex.Message + " " + ex.StackTrace);
            }
            LogHelper.LogMessage("Firewall maintenance complete");
            WebServer.Instance.StartServer();
            base.OnStart(args);
        }

        protected override void OnStop()
        {
            LogHelper.LogMessage("Stopping Watchover Service");
            WebServer.Instance.StopServer();
            base.OnStop();
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            LogHelper.LogMessage("Received service power event " + powerStatus);
            switch (powerStatus)
            {
                case PowerBroadcastStatus.QuerySuspend:
                // A suspend query and the suspend itself both stop the server.
                case PowerBroadcastStatus.Suspend:
                    LogHelper.LogMessage("Stopping Watchover Service from power event");
                    WebServer.Instance.StopServer();
                    break;
                case PowerBroadcastStatus.QuerySuspendFailed:
                case PowerBroadcastStatus.ResumeSuspend:
                case PowerBroadcastStatus.ResumeCritical:
                    LogHelper.LogMessage("Starting Watchover Service from power event");
                    // A denied suspend and both kinds of resume restart the server, using the
                    // deferred start.
                    WebServer.Instance.StartServerDeferred();
                    break;
                default:
                    break;
            }
            // The base result is returned for every status, so this method never vetoes a suspend
            // on its own.
            return base.OnPowerEvent(powerStatus);
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
