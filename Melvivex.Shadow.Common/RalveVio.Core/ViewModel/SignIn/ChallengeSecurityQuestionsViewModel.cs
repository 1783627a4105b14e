using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Api;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// Shows the security questions; the answers are written into the questions themselves.
    /// Cancelling clears them, which ends the sign-in.
    /// </summary>
    public class ChallengeSecurityQuestionsViewModel : SignInViewModelBase<bool>
    {
        public ChallengeSecurityQuestionsViewModel(string logOnMessage, List<SecurityQuestionResource> securityQuestions)
        {
            LogOnMessage = logOnMessage;
            SecurityQuestions = securityQuestions;
            // Submitting waits until every question has an answer.
            SubmitCommand = new RelayCommand(() =>
            {
                if (SecurityQuestions.All(x => !string.IsNullOrEmpty(x.Answer)))
                    Complete(true);
            });
            CancelCommand = new RelayCommand(() =>
            {
                SecurityQuestions.ForEach(x => x.Answer = null);
                Complete(false);
            });
        }

        public string LogOnMessage { get; private set; }

        public List<SecurityQuestionResource> SecurityQuestions { get; private set; }

        public RelayCommand SubmitCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
