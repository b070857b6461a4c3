using System.Windows;
using Hobbyist_Core;
using Hobbyist_Core.MessageBoxMetro;
using Watchover_Core.SettingsService;

namespace Watchover_Configuration
{
    /// <summary>
    /// Sets the port that the service listens on, and restarts the service so that it takes it.
    /// </summary>
    public partial class NetworkPortDialog
    {
        public NetworkPortDialog()
        {
            InitializeComponent();
            textBoxPort.Text = ApplicationSettings.Instance.NetworkPort.ToString();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            int port;
            if (!int.TryParse(textBoxPort.Text, out port) || port < 1 || port > 65535)
            {
                MessageBoxDispatcher.Instance.Show("The port must be a number from 1 to 65535.", Title, MessageBoxType.Ok, this);
                return;
            }
            ApplicationSettings.Instance.NetworkPort = port;
            ServiceHelper.RestartService(ApplicationSettings.ServiceName);
            Close();
        }
    }
}
