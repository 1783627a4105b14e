// Stand-ins for WPF's routed events, cursors and command manager (PresentationCore), which Mono does not
// have: let the WPF helpers, commands and view models that hold one load under the tests; the cursor the program sets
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

    // The WPF RelayCommand hooks its CanExecuteChanged here; a requery raises it at once.
    public static class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, EventArgs.Empty);
        }
    }
}
