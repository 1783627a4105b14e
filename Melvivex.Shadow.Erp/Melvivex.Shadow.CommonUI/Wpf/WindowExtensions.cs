namespace Melvivex.Shadow.CommonUI.Wpf
{
    using System.Linq;
    using System.Windows;

    public static class WindowExtensions
    {
        /// <summary>
        /// The program's active window, or its main window when none of its windows is active.
        /// </summary>
        public static Window GetActiveWindow()
        {
            var application = Application.Current;
            return application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application.MainWindow;
        }
    }
}
