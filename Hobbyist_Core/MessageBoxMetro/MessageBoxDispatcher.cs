using System;
using System.Windows;
using System.Windows.Threading;

namespace Hobbyist_Core.MessageBoxMetro
{
    public enum MessageBoxType
    {
        Ok
    }

    /// <summary>
    /// Shows message boxes on the UI thread, so worker threads can report to the user too.
    /// </summary>
    public class MessageBoxDispatcher
    {
        private static readonly MessageBoxDispatcher _instance = new MessageBoxDispatcher();

        public static MessageBoxDispatcher Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Blocks until the box is closed. A null owner shows an unowned box.
        /// </summary>
        public void Show(string text, string caption, MessageBoxType type, Window owner)
        {
            var dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            dispatcher.Invoke(new Action(() =>
            {
                if (owner != null)
                {
                    MessageBox.Show(owner, text, caption, MessageBoxButton.OK);
                }
                else
                {
                    MessageBox.Show(text, caption, MessageBoxButton.OK);
                }
            }));
        }
    }
}
