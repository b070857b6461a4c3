using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Hobbyist_Core
{
    /// <summary>
    /// Opacity fades and bring-to-front helpers for WPF windows. Before Vista the fades are
    /// skipped.
    /// </summary>
    public static class WindowsUtils
    {
        /// <summary>
        /// Holds only the most recent window passed to FadeOut. Overlapping fades close whichever
        /// window was stored last.
        /// </summary>
        private static Window _currentWindow;
#pragma warning disable 0618
        public static void FadeToTop(Window window)
        {
            if (OSVersion.OlderThanVista())
            {
                window.Opacity = 1;
                window.Show();
                return;
            }
            var sb = new Storyboard();

            // Animates from 0, so the window appears transparent and reaches full opacity after
            // one second.
            var da = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1)));
                                         
            Storyboard.SetTarget(da, window);
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));

            sb.Children.Add(da);

            // The window is shown before the storyboard begins, so the fade runs on a visible
            // window.
            window.Show();

            sb.Begin();
        }

        public static void FadeOut(Window window)
        {
            if (OSVersion.OlderThanVista())
            {
                window.Close();
                return;
            }
            // The static Completed handler has no reference to the window, so it is read from this
            // field.
            _currentWindow = window;
            // Handle the Completed event on the Storyboard 
            // to close the Window.
            var sb = new Storyboard();

            var da = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(1)));

            Storyboard.SetTarget(da, window);
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
           
            sb.Children.Add(da);

            // The window closes only when the fade finishes, not when Begin returns.
            sb.Completed += FadeOutCompleted;
            
            sb.Begin();
        }

        private static void FadeOutCompleted(object sender, EventArgs e)
        {
            // Now that the animation has completed, 
            // close the Window. 
            _currentWindow.Close();
        }
#pragma warning restore 0618

        public static void BringToTop(Window window)
        {
            try
            {
                if(window != null)
                {
                    // Toggling Topmost raises the window above the others, then releases it so it
                    // does not stay pinned on top.
                    window.Topmost = true;
                    window.Show();
                    window.Focus();
                    window.Topmost = false;
                }
            }
            catch { }
        }
    }
}
