// Stand-in for WPF's System.Windows.Media.ImageSource (PresentationCore), which Mono does not have: lets
// the ERP shell's view model, which holds one, load under the tests.
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
