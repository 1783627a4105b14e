// Stand-ins for WPF's routed events and cursors (PresentationCore), which Mono does not have: let the
// ERP side's WPF helpers and view models that hold one load under the tests; the cursor the program sets
// over itself (Mouse.OverrideCursor, as WithCursor sets it) is kept and shows nowhere.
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

    public static class Cursors
    {
        public static Cursor Arrow { get; } = new Cursor();

        public static Cursor Wait { get; } = new Cursor();
    }

    public static class Mouse
    {
        public static Cursor OverrideCursor { get; set; }
    }
}
