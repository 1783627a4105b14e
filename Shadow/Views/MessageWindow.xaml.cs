/*
 * A message box whose header, text and buttons are set through a MessageViewModel. Its two relay
 * commands set the view model's DialogResult, true for accept and false for cancel. It opens as a
 * plain OK box, and callers switch styles through SetMessageStyleAndText or SetYesNo.
 */
namespace Melvivex.Shadow.Views
{
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using ViewModels;

    public enum MessageWindowStyle
    {
        Ok,
        YesNo,
        CustomOk,
    }

    /// <summary>
    /// The agent's message box: a header, an optional text and OK or Yes/No buttons; the button
    /// pressed is the dialog result.
    /// </summary>
    public partial class MessageWindow
    {
        private readonly MessageViewModel _viewModel;

        public MessageWindow()
        {
            // The view model is created and assigned before InitializeComponent, so the XAML
            // bindings find it on load.
            _viewModel = new MessageViewModel(Messenger.Default)
            {
                AcceptCommand = new RelayCommand(() => DialogResultOf(true)),
                CancelCommand = new RelayCommand(() => DialogResultOf(false)),
            };
            DataContext = _viewModel;
            InitializeComponent();
            // Default state: an OK-only box with no header or text until SetMessage is called.
            SetMessageStyleAndText(MessageWindowStyle.Ok, null, null);
        }

        public void SetMessage(string header)
        {
            SetMessage(header, null);
        }

        public void SetMessage(string header, string content)
        {
            _viewModel.Header = header;
            _viewModel.Message = content;
        }

        /// <summary>
        /// Ok shows one "OK" button; CustomOk one button reading yesText; YesNo two buttons.
        /// </summary>
        public void SetMessageStyleAndText(MessageWindowStyle style, string yesText, string noText)
        {
            // For CustomOk or YesNo a null yesText leaves the accept button without text.
            _viewModel.AcceptText = style == MessageWindowStyle.Ok ? "OK" : yesText;
            // Set in every style, but the cancel button is enabled only for YesNo.
            _viewModel.CancelText = noText;
            _viewModel.CanCancel = style == MessageWindowStyle.YesNo;
        }

        public void SetYesNo(string yesText, string noText)
        {
            SetMessageStyleAndText(MessageWindowStyle.YesNo, yesText, noText);
        }

        private void DialogResultOf(bool result)
        {
            _viewModel.DialogResult = result;
        }
    }
}
