/*
 * Code-behind for the configuration window, which edits settings held in
 * ApplicationSettings.Instance and keeps a tray icon while the window is hidden. The constructor
 * builds the tray icon and menu, loads settings into the controls, and starts a two-second timer
 * whose callback runs UpdateServiceStatus on the UI thread. Checkbox handlers write to the
 * settings, through SaveSettings or directly, and then call LoadSettings to rebuild control state
 * from the stored values. SetupUac locks or unlocks the controls based on the password state and
 * whether elevation is needed. Closing only hides and relocks the window; Exit stops the timer,
 * removes the icon and shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

using System.Windows.Threading;
using Hobbyist_Core;
using Hobbyist_Core.MessageBoxMetro;
using MahApps.Metro.Controls;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Forms.ContextMenu;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Controls.TextBox;
using Timer = System.Timers.Timer;
using Watchover_Core;
using Watchover_Configuration.Properties;
using Watchover_Core.SettingsService;

namespace Watchover_Configuration
{
    public partial class MainWindow
    {
        readonly ContextMenu _mTrayContextMenu;
        readonly NotifyIcon _mTrayIcon;
        /// <summary>
        /// Becomes true after the unlock button succeeds and false again when the window is closed;
        /// it is only written through the AuthRequired setter.
        /// </summary>
        private bool _isAuth;
        private Timer _updateUiTimer;

        /// <summary>
        /// True only while the user has not authenticated and a password is set, so with no
        /// password it is false whatever _isAuth holds; setting it stores the inverse in _isAuth,
        /// so setting true discards an earlier unlock.
        /// </summary>
        public bool AuthRequired
        {
            get
            {
                return !_isAuth && !ApplicationSettings.Instance.PasswordEmpty;
            }
            set
            {
                _isAuth = !value;
            }
        }


        private void CheckForUpdates(object sender, RoutedEventArgs e)
        {
            VersionHelper.CheckForUpdates(true);
        }

        /// <summary>
        /// While true, the next LoadSettings copies NetworkPortIsDefault into checkBoxCustomPort
        /// and then clears the flag; otherwise the user's tick is kept, so ticking the box shows
        /// the port button before any custom port is saved.
        /// </summary>
        private bool _networkPortCheckboxRefresh = true;

        /// <summary>
        /// Set by a status check that finds the service enabled but not running; the crash notice
        /// appears only if the following check finds the same, so it takes two failing checks in a
        /// row.
        /// </summary>
        private bool _serviceProblemTicked = false;

        public MainWindow()
        {
           
            InitializeComponent();
            versionLabel.Text = "Version " + VersionHelper.VersionStr;
            versionLabel.Text += ". Built on " + File.GetLastWriteTime(PathHelper.ConfiguratorPath);
            _mTrayIcon = new NotifyIcon
                             {
                                 Text = Properties.Resources.MainWindow_MainWindow_Watchover,
                                 Icon = new System.Drawing.Icon(
                                     Assembly.GetExecutingAssembly().GetManifestResourceStream(
                                         "Watchover_Configuration.icon-tray.ico")) // Load Icon
                             };
            _mTrayIcon.DoubleClick += OnNotifyDoubleClick;
            _mTrayIcon.Visible = false;
            _mTrayContextMenu = new ContextMenu();
            _mTrayContextMenu.MenuItems.Add("Open Watchover", OnConfigureClick);
            _mTrayContextMenu.MenuItems.Add("About Watchover", OnAboutClick);
            _mTrayIcon.ContextMenu = _mTrayContextMenu;
            // With corrupted settings, a new configurator is launched with the ignoreinstance
            // argument and this one shuts down, returning before LoadSettings runs or the timer is
            // created.
            if (ApplicationSettings.Instance.SettingsCorrupted)
            {
                MessageBoxDispatcher.Instance.Show("The application settings have become corrupted, so they have been reset to the defaults.", "Watchover",
                             MessageBoxType.Ok, this);
                Process.Start(PathHelper.ConfiguratorPath, "ignoreinstance");
                Application.Current.Shutdown();
                return;
            }

            LoadSettings();
            UpdateServiceStatus();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler has to go
            // through the Dispatcher before it touches controls.
            _updateUiTimer = new Timer(2000);
            _updateUiTimer.Start();
            _updateUiTimer.Elapsed += UpdateUiTimerElapsed;
            LogHelper.LogFileName = PathHelper.LogPath;
            VersionHelper.CheckForUpdates();
            
        }

        private void LoadSettings()
        {
            // The enable box shows as ticked if the service is either enabled in settings or
            // reported as running.
            checkBoxEnabled.IsChecked = ApplicationSettings.Instance.ServiceEnabled || ApplicationSettings.Instance.ServiceRunning;
            checkBoxAllUsers.IsChecked = ApplicationSettings.Instance.WatchAllUsers;
            // The user selector shows only when the all-users box is explicitly unticked; ticked
            // or null hides it.
            var enabled = checkBoxAllUsers.IsChecked != null && (bool)!checkBoxAllUsers.IsChecked;
            textBlockSelectUsers.Visibility = comboboxUsers.Visibility = enabled ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            usePasswordCheck.IsChecked = !ApplicationSettings.Instance.PasswordEmpty;
            if (_networkPortCheckboxRefresh)
            {
                checkBoxCustomPort.IsChecked = !ApplicationSettings.Instance.NetworkPortIsDefault;
                _networkPortCheckboxRefresh = false;
            }
            enabled = usePasswordCheck.IsChecked != null && (bool)usePasswordCheck.IsChecked;
            passwordButton.Visibility = enabled ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            enabled = checkBoxCustomPort.IsChecked != null && (bool)checkBoxCustomPort.IsChecked;
            networkPortButton.Visibility = enabled ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            networkPortLabel.Content = "Using port " + ApplicationSettings.Instance.NetworkPort;
            // Every reload makes the tray icon visible again; only Exit and the finalizer hide it.
            _mTrayIcon.Visible = true;
        }

        private void SaveSettings()
        {
            // Only the password flag and the all-users flag are written, and a null checkbox state
            // counts as unticked for both.
            ApplicationSettings.Instance.PasswordEmpty = !(usePasswordCheck.IsChecked == true);
            ApplicationSettings.Instance.WatchAllUsers = checkBoxAllUsers.IsChecked.GetValueOrDefault(false);
        }

        private void OnNotifyDoubleClick(object sender, EventArgs e)
        {
            BringToTop();
        }

        private void OnConfigureClick(object sender, EventArgs e)
        {
            BringToTop();
        }

        private static void OnAboutClick(object sender, EventArgs e)
        {
            new NoticeWindow(false).FadeToTop();
        }

        /// <summary>
        /// The controls are locked when a password is still owed or UACService reports that
        /// elevation is needed, and then only the unlock button stays usable; the unlocked branch
        /// refills the users list from a new WindowsUsers each time.
        /// </summary>
        public void SetupUac()
        {
            // Check for access permissions
            if (AuthRequired || UACService.NeedUAC())
            {
                unlockPanel.Visibility = System.Windows.Visibility.Visible;
                checkBoxEnabled.IsEnabled = false;
                networkPortButton.IsEnabled = false;
                usePasswordCheck.IsEnabled = false;
                passwordButton.IsEnabled = false;
                unlockUACButton.IsEnabled = true;
                checkBoxCustomPort.IsEnabled = false;
                comboboxUsers.IsEnabled = false;
                checkBoxAllUsers.IsEnabled = false;
            }
            else
            {
                unlockPanel.Visibility = System.Windows.Visibility.Hidden;
                checkBoxEnabled.IsEnabled = true;
                networkPortButton.IsEnabled = true;
                usePasswordCheck.IsEnabled = true;
                passwordButton.IsEnabled = true;
                unlockUACButton.IsEnabled = false;
                checkBoxCustomPort.IsEnabled = true;
                var usersList = new WindowsUsers();
                comboboxUsers.ItemsSource = usersList.WindowsUsersList;
                comboboxUsers.IsEnabled = true;
                checkBoxAllUsers.IsEnabled = true;
            }
        }

        void UpdateUiTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Resetting to 2000 ms undoes the 10-second deferral set by CheckBoxEnabledClick once
            // that delayed tick has fired.
            _updateUiTimer.Interval = 2000;
            // Any exception from the marshalled update is swallowed, so it never leaves the timer
            // callback.
            try
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate ()
                    {
                        UpdateServiceStatus();
                    }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: with the service enabled but stopped, the first check only sets
        /// _serviceProblemTicked and the second shows the crash text and restart button; a check
        /// that finds it running, or the box unticked, clears the flag and hides both.
        /// </summary>
        private void UpdateServiceStatus()
        {
            if (checkBoxEnabled.IsChecked == true && !ApplicationSettings.Instance.ServiceRunning)
            {
                if (_serviceProblemTicked)
                {
                    textBoxServiceCrashed.Visibility = System.Windows.Visibility.Visible;
                    textBoxStatus.Visibility = System.Windows.Visibility.Collapsed;
                    buttonRestart.Visibility = System.Windows.Visibility.Visible;
                }
                _serviceProblemTicked = true;
            }
            else
            {
                _serviceProblemTicked = false;
                textBoxServiceCrashed.Visibility = System.Windows.Visibility.Collapsed;
                textBoxStatus.Visibility = System.Windows.Visibility.Collapsed;
                buttonRestart.Visibility = System.Windows.Visibility.Collapsed;
            }

            // This runs after both branches and overrides the visibility set above: the status
            // text shows only while the enable box is not ticked.
            textBoxStatus.Visibility =
            checkBoxEnabled.IsChecked == true ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
        }

        private void HyperlinkClick(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link == null) return;
            // Links with the hobbyist scheme trigger internal actions, and any other link is
            // handed to the shell.
            if (link.NavigateUri.Equals("hobbyist://update"))
            {
                VersionHelper.CheckForUpdates(true);
            }
            else if (link.NavigateUri.Equals("hobbyist://log"))
            {
                try
                {
                    Process.Start(PathHelper.LogPath);
                }
                catch { }
            }
            else if (link.NavigateUri.Equals("hobbyist://report"))
            {
                // If the log cannot be read, the report is still built with an empty log.
                string log = "";
                try
                {
                    StreamReader sr = new StreamReader(PathHelper.LogPath);
                    log = sr.ReadToEnd();
                    sr.Close();
                }
                catch { }
                ProblemReportContents.Instance.SetAppSpecificData("Watchover", VersionHelper.VersionStr, log);
                var p = new ProblemReportWindow
                            {
                                Owner = this
                            };
                p.ShowDialog();
            }
            else
            {
                try
                {
                    Process.Start(link.NavigateUri.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// Switching Topmost on and then off brings the window to the front once without keeping it
        /// above other windows.
        /// </summary>
        public void BringToTop()
        {
            Topmost = true;
            Show();
            Focus();
            Topmost = false;
        }

        private void ButtonConnectionHelpClick(object sender, RoutedEventArgs e)
        {
            BrowserHelper.OpenURL(ConnectionHelpRequestHelper.ConnectionHelpString("watchover", ApplicationSettings.Instance.NetworkPort));
        }
        private void UnlockUACButtonClick(object sender, RoutedEventArgs e)
        {
            // The password prompt comes first, and if it does not pass, the controls stay locked.
            if (AuthRequired)
            {
                PasswordDialog p = new PasswordDialog(PasswordDialog.DialogType.EnterPassword)
                {
                    Owner = this
                };
                p.ShowDialog();
                if (!p.AuthPassed) return;
            }
            // When no elevation is needed, a passed password alone unlocks the window in place.
            if (!UACService.NeedUAC())
            {
                AuthRequired = false;
                SetupUac();
                return;
            }
            // Otherwise an elevated copy is started with --preauth and this instance exits; if the
            // launch fails, nothing changes.
            if (UACService.RunElevated(ApplicationSettings.GetApplicationExePath(), " --preauth"))
            {
                Application.Current.Shutdown();
            }
        }

        private void CheckBoxCustomPortClick(object sender, RoutedEventArgs e)
        {
            // Unticking resets the port to the default and arms the refresh flag, so the following
            // LoadSettings unticks the box from the stored setting.
            if (checkBoxCustomPort.IsChecked != true)
            {
                ApplicationSettings.Instance.NetworkPortIsDefault = true;
                _networkPortCheckboxRefresh = true;
            }
            SaveSettings();
            LoadSettings();
        }

        private void CheckBoxEnabledClick(object sender, RoutedEventArgs e)
        {
            // Defer first check by 10 seconds
            _updateUiTimer.Interval = 10000;
            // Both the enabled and running settings take the tick's value, and clearing
            // _serviceProblemTicked restarts the two-check count before the crash notice can
            // appear.
            ApplicationSettings.Instance.ServiceEnabled = checkBoxEnabled.IsChecked == true;
            ApplicationSettings.Instance.ServiceRunning = checkBoxEnabled.IsChecked == true;
            _serviceProblemTicked = false;
            UpdateServiceStatus();
        }

        private void NetworkPortButtonClick(object sender, RoutedEventArgs e)
        {
            var p = new NetworkPortDialog
            {
                Owner = this
            };
            p.ShowDialog();
            // Reloads so that the port label and the custom-port state reflect whatever the dialog
            // stored.
            LoadSettings();
        }

        private void PasswordButtonClick(object sender, RoutedEventArgs e)
        {
            var p = new PasswordDialog(PasswordDialog.DialogType.SetPassword)
            {
                Owner = this
            };
            p.ShowDialog();
            // Reloads so that the password controls reflect whatever the dialog stored.
            LoadSettings();
        }

        private void UsePasswordCheckClick(object sender, RoutedEventArgs e)
        {
            SaveSettings();
            LoadSettings();
        }
        private void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }

        private void WindowStateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fallback cleanup: it hides and disposes the tray icon and ignores any failure, such as
        /// an icon that Exit has already disposed.
        /// </summary>
        ~MainWindow()
        {
            try
            {
                _mTrayIcon.Visible = false;
                _mTrayIcon.Dispose();
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// This is the path that ends the application, because closing the window only hides it;
        /// the timer is stopped and released before the icon is removed.
        /// </summary>
        public void Exit()
        {
            if (_updateUiTimer != null)
            {
                _updateUiTimer.Stop();
                _updateUiTimer = null;
            }
            _mTrayIcon.Visible = false;
            _mTrayIcon.Dispose();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The close is cancelled and becomes a hide; AuthRequired is reset so that reopening asks
        /// again when a password is set, and SetupUac relocks the controls.
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            e.Cancel = true;
            AuthRequired = true;
            SetupUac();
        }

        private void ComboboxUsersSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The selection is cleared at once, so the list can only be viewed and no user stays
            // selected.
            comboboxUsers.SelectedItem = null;
            e.Handled = true;
        }

        private void CheckBoxAllUsersClick(object sender, RoutedEventArgs e)
        {
            SaveSettings();
            LoadSettings();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Once the window has an HWND, its rendering is forced to software, and then the
            // controls are locked or unlocked.
            var source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                var target = source.CompositionTarget;
                if (target != null)
                    target.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
            // Check for access permissions
            SetupUac();
        }

        private void ButtonRestartClick(object sender, RoutedEventArgs e)
        {
            // When elevation is needed, an elevated copy is started with /restartservice and this
            // one exits; if that launch fails, the restart carries on in this process.
            if (UACService.NeedUAC())
                if (UACService.RunElevated(ApplicationSettings.GetApplicationExePath(), " /restartservice"))
                {
                    Application.Current.Shutdown();
                    return;
                }
            // Each restart moves to the next port and wraps past 54430: 54430 becomes 54431, while
            // 54431 or higher resets to DefaultNetworkPort.
            if (ApplicationSettings.Instance.NetworkPort <= 54430) {
              ApplicationSettings.Instance.NetworkPort++;
            } else {
              ApplicationSettings.Instance.NetworkPort = ApplicationSettings.DefaultNetworkPort;
            }
            LoadSettings();
            _serviceProblemTicked = false;
            try
            {
                // Start errors are ignored; later timer checks decide whether the crash notice
                // comes back.
                ServiceHelper.Start("Watchover");
            }catch { }
        }
      }
}
