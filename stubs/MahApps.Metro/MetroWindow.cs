// Stand-in for MahApps.Metro, which NuGet does not serve here: MetroWindow is a plain WPF Window,
// without the Metro look, so that the configurator's window builds and runs.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
