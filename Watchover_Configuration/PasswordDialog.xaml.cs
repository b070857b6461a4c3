using System.Windows;
using Hobbyist_Core.MessageBoxMetro;
using Watchover_Core.SettingsService;

namespace Watchover_Configuration
{
    /// <summary>
    /// Asks for the password to unlock the settings, or sets a new one.
    /// </summary>
    public partial class PasswordDialog
    {
        public enum DialogType
        {
            EnterPassword,
            SetPassword
        }

        private readonly DialogType _type;

        public PasswordDialog(DialogType type)
        {
            InitializeComponent();
            _type = type;
            if (type == DialogType.EnterPassword)
            {
                repeatPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// True once the entered password matched.
        /// </summary>
        public bool AuthPassed { get; private set; }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            if (_type == DialogType.EnterPassword)
            {
                AuthPassed = ApplicationSettings.Instance.CheckPassword(passwordBox.Password);
                if (!AuthPassed)
                {
                    Refuse("The password is wrong.");
                    return;
                }
            }
            else if (passwordBox.Password.Length == 0)
            {
                Refuse("The password can't be empty.");
                return;
            }
            else if (passwordBox.Password != repeatBox.Password)
            {
                Refuse("The two passwords don't match.");
                return;
            }
            else
            {
                ApplicationSettings.Instance.SetPassword(passwordBox.Password);
            }
            Close();
        }

        private void Refuse(string message)
        {
            MessageBoxDispatcher.Instance.Show(message, Title, MessageBoxType.Ok, this);
            passwordBox.Clear();
            repeatBox.Clear();
        }
    }
}
