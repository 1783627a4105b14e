namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System;

    /// <summary>
    /// The question asked before a window closes: its texts, the button captions (none for plain
    /// Yes/No) and what to do once the user agreed.
    /// </summary>
    public class ConfirmClose
    {
        public string Header { get; set; }

        public string Content { get; set; }

        public string AgreeClose { get; set; }

        public string CancelClose { get; set; }

        /// <summary>
        /// Run by <see cref="Closed"/> once the user agreed to close.
        /// </summary>
        public Action ClosedAction { get; set; }

        public void Closed()
        {
            ClosedAction?.Invoke();
        }
    }
}
