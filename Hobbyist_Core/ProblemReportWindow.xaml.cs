using System;
using System.Configuration;
using System.Windows;
using Hobbyist_Core.MessageBoxMetro;

namespace Hobbyist_Core
{
    /// <summary>
    /// Sends the user's e-mail address and description, with ProblemReportContents, to the
    /// ProblemReportUrl app setting.
    /// </summary>
    public partial class ProblemReportWindow
    {
        public ProblemReportWindow()
        {
            InitializeComponent();
        }

        private void SendClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxDescription.Text))
            {
                MessageBoxDispatcher.Instance.Show("Please describe the problem.", Title, MessageBoxType.Ok, this);
                return;
            }
            var contents = ProblemReportContents.Instance;
            try
            {
                var request = new WebPostRequest(ConfigurationManager.AppSettings["ProblemReportUrl"]);
                request.Add("email", textBoxEmail.Text);
                request.Add("description", textBoxDescription.Text);
                request.Add("app", contents.AppName);
                request.Add("version", contents.AppVersion);
                request.Add("log", contents.Log);
                request.GetResponse();
                Close();
            }
            catch (Exception ex)
            {
                MessageBoxDispatcher.Instance.Show("The report could not be sent: " + ex.Message, Title, MessageBoxType.Ok, this);
            }
        }
    }
}
