/*
 * Defines message types for the sync agent, most of them plain property holders or empty classes
 * whose type alone is the signal. AvailableSyncExtensionsChangedEvent also carries an approval
 * callback that Complete runs once per listed extension.
 */
using System;
using System.Collections.Generic;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Logging;
using Melvivex.Shadow.SyncExtension;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.BusEvents
{
    /// <summary>
    /// Gets sent to the Sync Agent when the window is loaded.
    /// </summary> 
    public class ApplicationLoaded { }

    public class AvailableSyncExtensionsChangedEvent
    {
        /// <summary>
        /// Stored as given and enumerated again on each Complete call.
        /// </summary>
        private readonly IEnumerable<AvailableSyncExtension> _availableExtensions;
        private readonly Action<AvailableSyncExtension> _approvalCallback;

        public AvailableSyncExtensionsChangedEvent(IEnumerable<AvailableSyncExtension> availableExtensions)
            : this(availableExtensions, null)
        {
        }

        public AvailableSyncExtensionsChangedEvent(IEnumerable<AvailableSyncExtension> availableExtensions,
            Action<AvailableSyncExtension> approvalCallback)
        {
            _availableExtensions = availableExtensions;
            // A null callback is replaced by a no-op, so Complete needs no null check.
            _approvalCallback = approvalCallback ?? _emptyCallback;
        }

        /// <summary>
        /// Static field initialized before any instance constructor runs, so it is ready even
        /// though it is declared after the constructors.
        /// </summary>
        private static readonly Action<AvailableSyncExtension> _emptyCallback = ext => { };

        /// <summary>
        /// Invokes the callback for each extension in order. A null collection makes the foreach
        /// throw, and with the no-op callback nothing visible happens.
        /// </summary>
        public void Complete()
        {
            foreach (var extension in _availableExtensions)
            {
                _approvalCallback(extension);
            }
        }

        public IEnumerable<AvailableSyncExtension> AvailableExtensions
        {
            get { return _availableExtensions; }
        }
    }


    public class UserOptForDelayUpdateMessage
    {
    }

    public class ActionStoppedMessage
    {
        public string Message { get; set; }
    }

    public class ActionInProgressMessage
    {
        public ActionInProgressMessage(string message)
        {
            // Rejects null or empty text, so a progress message always has content.
            message.RequireNotNullOrEmpty("message");
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class SyncAgentNeedToCloseMessage
    {
        public string ConfirmPrompt { get; set; }
    }

    public class UserAuthenticatedMessage
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public Guid CompanyId { get; set; }
        public string Company { get; set; }
    }
    /// <summary>
    /// Same prompt and button texts as SyncAgentUpdateCustomMessage, but without a NoAction.
    /// </summary>
    public class YesNoWithActionsMessage
    {
        public string ConfirmPrompt { get; set; }
        public string YesString { get; set; }
        public string NoString { get; set; }
    }

    public class SyncAgentUpdateMandatoryMessage
    {
        public string ConfirmPrompt { get; set; }
    }

    public class SyncAgentUpdateCustomMessage
    {
        public string ConfirmPrompt { get; set; }
        public string YesString { get; set; }
        public string NoString { get; set; }
        /// <summary>
        /// Action for the No choice; this message never invokes it itself.
        /// </summary>
        public Action NoAction { get; set; }
    }

    public class InvokeViewModelMessage
    {
        /// <summary>
        /// A message without a view model: the shell empties its main region.
        /// </summary>
        public InvokeViewModelMessage()
        {
        }

        public InvokeViewModelMessage(IViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IViewModel ViewModel { get; set; }
    }

    public class WizardCancelMessage
    {
    }

    public class SyncAgentValidationErrorMessage
    {
        /// <summary>
        /// Both values are stored as given without checks, and both properties stay publicly
        /// settable.
        /// </summary>
        public SyncAgentValidationErrorMessage(ValidationErrorSource errorSource, string errorContent)
        {
            ErrorSource = errorSource;
            ErrorContent = errorContent;
        }

        public string ErrorContent { get; set; }
        public ValidationErrorSource ErrorSource { get; set; }
    }

    public class InitializationCompletedMessage
    {
    }

    public class SyncAgentExpiredMessage
    {
    }   

    public class UserNotificationMessage
    {
        /// <summary>
        /// Defaults to a non-warning notification.
        /// </summary>
        public UserNotificationMessage(string messageText)
            : this(messageText, false)
        {
        }

        public UserNotificationMessage(string messageText, bool isWarning)
        {
            MessageText = messageText;
            IsWarning = isWarning;
        }

        /// <summary>
        /// Fixed once constructed, while IsWarning can still be changed afterwards.
        /// </summary>
        public string MessageText { get; private set; }
        public bool IsWarning { get; set; }
    }

    public class ExitApplicationRequestChangedMessage
    {
    }
}
