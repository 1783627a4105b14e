/*
 * Shows a fixed error dialog whose header, body and button texts are read once from resource
 * strings in the constructor and exposed as read-only properties.
 */
using System.Windows;

namespace Melvivex.Shadow.Views
{
    /// <summary>
    /// Interaction logic for SendErrorReportWindow.xaml
    /// </summary>
    public partial class SendErrorReportWindow
    {
        readonly string _headerText;
        readonly string _contentText;
        readonly string _actionText;

        public SendErrorReportWindow()
        {
            InitializeComponent();

            _headerText = Properties.Resources.ThereHasBeenAProblem;
            _contentText = Properties.Resources.WellThisIsEmbarrassing;
            _actionText = Properties.Resources.OkRestart;
        }

        void OkRestartButtonClicked(object sender, RoutedEventArgs e)
        {
            // A caller that opened this window with ShowDialog gets true back when the restart
            // button is pressed.
            DialogResult = true;
            Close();
        }

        public string HeaderText
        {
            get { return _headerText; }
        }

        public string ContentText
        {
            get { return _contentText; }
        }

        public string ActionText
        {
            get { return _actionText; }
        }
    }

}
