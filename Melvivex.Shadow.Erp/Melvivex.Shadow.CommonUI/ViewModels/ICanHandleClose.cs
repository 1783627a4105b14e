namespace Melvivex.Shadow.CommonUI.ViewModels
{
    /// <summary>
    /// A view model that supplies the whole confirmation asked before the window closes.
    /// </summary>
    public interface ICanHandleClose
    {
        ConfirmClose CloseConfirmation { get; }
    }
}
