using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;
using Hobbyist_Core;
using Watchover_Core;
using Watchover_Core.SettingsService;

namespace Watchover_Configuration
{
    /// <summary>
    /// The start. Only one instance runs: a second start hands its arguments to it over a named
    /// pipe and quits, unless it was started with "ignoreinstance".
    /// </summary>
    public partial class App : ISingleInstanceApp
    {
        private const string PipeName = "Watchover_Configuration";
        private MainWindow _window;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var singleInstance = !e.Args.Contains("ignoreinstance");
            if (singleInstance && HandToRunningInstance(e.Args))
            {
                Shutdown();
                return;
            }
            var action = e.Args.Contains("--preauth") ? StartupAction.Preauth
                : e.Args.Contains("/restartservice") ? StartupAction.RestartService
                : StartupAction.Startup;
            if (action == StartupAction.RestartService)
            {
                ServiceHelper.RestartService(ApplicationSettings.ServiceName);
            }
            _window = new MainWindow();
            if (action == StartupAction.Preauth)
            {
                _window.AuthRequired = false;
            }
            _window.Show();
            if (singleInstance)
            {
                new Thread(ListenForArguments) { IsBackground = true }.Start();
            }
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            base.OnSessionEnding(e);
            _window.Exit();
        }

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            _window.BringToTop();
            return true;
        }

        /// <summary>
        /// False when no instance is listening.
        /// </summary>
        private static bool HandToRunningInstance(string[] args)
        {
            using (var client = new NamedPipeClientStream(".", PipeName, PipeDirection.Out))
            {
                try
                {
                    client.Connect(500);
                }
                catch (TimeoutException)
                {
                    return false;
                }
                var writer = new StreamWriter(client);
                writer.Write(string.Join("\n", args));
                writer.Flush();
                return true;
            }
        }

        private void ListenForArguments()
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream(PipeName, PipeDirection.In))
                {
                    server.WaitForConnection();
                    var args = new StreamReader(server).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    Dispatcher.Invoke(new Action(() => SignalExternalCommandLineArgs(args)));
                }
            }
        }
    }
}
