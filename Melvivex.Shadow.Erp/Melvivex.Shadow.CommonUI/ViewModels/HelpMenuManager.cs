namespace Melvivex.Shadow.CommonUI.ViewModels
{
    /// <summary>
    /// The program's help menu, reached from any view model through the static members; the shell
    /// sets <see cref="Instance"/> to the manager of its menu.
    /// </summary>
    public abstract class HelpMenuManager
    {
        public static HelpMenuManager Instance { get; set; }

        public static void AddMenu(MenuItem menuItem)
        {
            Instance?.AddMenuItem(menuItem);
        }

        public static void AddSeparator()
        {
            Instance?.AddSeparatorWorker();
        }

        public abstract void AddMenuItem(MenuItem menuItem);

        public abstract void AddSeparatorWorker();

        public abstract void RemoveMenuItem(MenuItem menuItem);
    }
}
