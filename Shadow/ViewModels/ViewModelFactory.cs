/*
 * Gives XAML static properties that return view models. Most are resolved through the common
 * service locator, and SendErrorReport is built directly. Each read asks for an instance again, so
 * whether callers share one depends on how the container registered that type. The locator must be
 * set up before any of the resolved properties is read.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using CommonServiceLocator;


namespace Melvivex.Shadow.ViewModels
{
    /// <summary>
    /// The CODE_ANALYSIS define above is what keeps this conditional attribute in the build.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Needs to be instantiated by xaml.")]
    public class ViewModelFactory
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelFactory));

        /// <summary>
        /// Resolves T from the locator. If that fails, it logs the exception as fatal and rethrows
        /// it with its stack trace intact, so binding still sees the failure.
        /// </summary>
        private static T Create<T>() where T : IViewModel
        {
            try
            {
                return ServiceLocator.Current.GetInstance<T>();
            }
            catch (Exception e)
            {
                log.Fatal("Create<T>()", e);
                throw;
            }
        }

        public static MainViewModel Main
        {
            get
            {
                return Create<MainViewModel>();
            }
        }

        public static MessageViewModel Message
        {
            get
            {
                return Create<MessageViewModel>();
            }
        }

        public static SendErrorReportViewModel SendErrorReport
        {
            get
            {
                // Built with new rather than through the locator, so a missing or failing locator
                // cannot stop this one.
                return new SendErrorReportViewModel();
            }
        }

        public static SyncExtensionViewModel SyncExtension
        {
            get
            {
                return Create<SyncExtensionViewModel>();
            }
        }

        public static UpdateAvailableViewModel UpdateAvailable
        {
            get
            {
                return Create<UpdateAvailableViewModel>();
            }
        }

        public static TermsAndConditionsChangedViewModel TermsAndConditionsChanged
        {
            get
            {
                return Create<TermsAndConditionsChangedViewModel>();
            }
        }

        public static VersionNumberViewModel VersionNumber
        {
            get
            {
                return Create<VersionNumberViewModel>();
            }
        }

        public static MelvivexValidationErrorViewModel MelvivexValidationError
        {
            get
            {
                return Create<MelvivexValidationErrorViewModel>();
            }
        }
    }
}
