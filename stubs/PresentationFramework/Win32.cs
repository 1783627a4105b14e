// Stand-ins for WPF's Microsoft.Win32 file dialogs (PresentationFramework), which Mono does not have: let
// the update offer's view model, which fills in a SaveFileDialog, load and run under the tests. No dialog
// shows.
namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        public bool? ShowDialog() => throw new System.NotSupportedException("No WPF dialogs under the tests.");
    }

    public abstract class FileDialog : CommonDialog
    {
        public bool AddExtension { get; set; }

        public string DefaultExt { get; set; }

        public string FileName { get; set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }
    }

    public class SaveFileDialog : FileDialog
    {
    }
}
