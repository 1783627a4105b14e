// Stand-ins for the WPF controls (PresentationFramework) that the windows' named elements are
// declared as; Mono has no WPF, and the tests only load these types, never show them.
namespace System.Windows.Controls
{
    public class ContentControl
    {
    }

    public class HeaderedContentControl : ContentControl
    {
    }

    public class ItemsControl
    {
    }

    public class ContentPresenter
    {
    }

    public class Grid
    {
    }

    public class StackPanel
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton
    {
    }
}
