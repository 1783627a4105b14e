namespace Melvivex.Shadow.CommonUI
{
    /// <summary>
    /// Program-wide state of the user interface.
    /// </summary>
    public class ApplicationState
    {
        private static readonly ApplicationState _instance = new ApplicationState();

        public static ApplicationState Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// True when closing the main window leaves the program running in the background.
        /// </summary>
        public bool IsAllowBackground { get; set; }
    }
}
