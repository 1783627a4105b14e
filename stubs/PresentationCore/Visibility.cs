// Stand-in for WPF's System.Windows.Visibility (PresentationCore), which Mono does not have: lets the
// view models that hold one load under the tests.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
