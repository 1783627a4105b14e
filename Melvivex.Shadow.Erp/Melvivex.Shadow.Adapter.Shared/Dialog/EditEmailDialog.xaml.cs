/*
 * WPF window that binds to the EditEmailViewModel it is given and closes with a true DialogResult
 * when its button's click handler runs.
 */
using Melvivex.Shadow.Adapter.Shared.ViewModels;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace Melvivex.Shadow.Adapter.Shared.Dialog
{
    public partial class EditEmailDialog : Window
    {
        public EditEmailDialog(EditEmailViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog closes it, and
            // ShowDialog then returns true.
            DialogResult = true;
        }
    }
}
