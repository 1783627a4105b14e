// Stand-in for MahApps.Metro's MahApps.Metro.Controls.MetroWindow (MahApps.Metro is not served):
// a plain WPF window, so windows derived from it show without the Metro styling.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
