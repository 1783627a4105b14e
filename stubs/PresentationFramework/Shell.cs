// Stand-in for WPF's System.Windows.Shell.TaskbarItemInfo (PresentationFramework), which Mono does not
// have: lets the ERP shell's view model, which holds one, load under the tests.
namespace System.Windows.Shell
{
    public class TaskbarItemInfo
    {
    }
}
