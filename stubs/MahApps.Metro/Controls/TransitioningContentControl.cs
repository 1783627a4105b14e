// Stand-in for MahApps.Metro's MahApps.Metro.Controls.TransitioningContentControl (MahApps.Metro is
// not served): a plain WPF ContentControl that swaps its content without the transition animation.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class TransitioningContentControl : ContentControl
    {
    }
}
