// Stand-in for WPF's System.Windows.Window (PresentationFramework), which Mono does not have: lets
// the tests load assemblies that hold windows without showing any.
namespace System.Windows
{
    public class Window
    {
    }
}
