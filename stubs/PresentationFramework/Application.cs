// Stand-in for WPF's System.Windows.Application (PresentationFramework), which Mono does not have:
// as in WPF, the first application made is the current one; nothing runs it.
namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            if (Current == null)
                Current = this;
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        protected virtual void OnStartup(StartupEventArgs e)
        {
        }

        protected virtual void OnExit(ExitEventArgs e)
        {
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ExitEventArgs : EventArgs
    {
    }
}
