// Stand-ins for WPF's routed events and cursors (PresentationCore), which Mono does not have: let the
// ERP side's WPF helpers and view models that hold one load under the tests.
namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Input
{
    public class Cursor
    {
    }
}
