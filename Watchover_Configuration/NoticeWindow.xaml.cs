using System;
using System.Windows;
using System.Windows.Threading;
using Hobbyist_Core;

namespace Watchover_Configuration
{
    /// <summary>
    /// The About notice: the name and the version, faded in and out.
    /// </summary>
    public partial class NoticeWindow
    {
        /// <param name="autoClose">Fades the notice out by itself after five seconds.</param>
        public NoticeWindow(bool autoClose)
        {
            InitializeComponent();
            textBlockVersion.Text = "Version " + VersionHelper.VersionStr;
            if (autoClose)
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    WindowsUtils.FadeOut(this);
                };
                timer.Start();
            }
        }

        public void FadeToTop()
        {
            WindowsUtils.FadeToTop(this);
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            WindowsUtils.FadeOut(this);
        }
    }
}
