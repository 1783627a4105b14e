namespace Melvivex.Shadow.Views
{
    using ViewModels;

    /// <summary>
    /// The window shown after an unhandled error; it closes once its view model has a dialog
    /// result.
    /// </summary>
    public partial class SendErrorReportDialog
    {
        public SendErrorReportDialog()
        {
            InitializeComponent();

            var viewModel = (SendErrorReportViewModel)DataContext;
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SendErrorReportViewModel.DialogResult))
                {
                    DialogResult = viewModel.DialogResult;
                }
            };
        }
    }
}
