// Stand-in for MahApps.Metro's MahApps.Metro.Controls.FlyoutsControl (MahApps.Metro is not served):
// a plain WPF ItemsControl that holds a window's flyouts.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class FlyoutsControl : ItemsControl
    {
    }
}
