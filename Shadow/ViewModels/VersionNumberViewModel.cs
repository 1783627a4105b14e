/*
 * Exposes the application's version as display text, read once from the injected file version
 * extractor at construction.
 */
namespace Melvivex.Shadow.ViewModels {
    using RalveVio.Core.CodeContracts;
    using CommonUI.ViewModels;
    using Castle.Core;
    using GalaSoft.MvvmLight.Messaging;

    public class VersionNumberViewModel : ExtendedViewModelBase {
        private string _versionNumber;

        public VersionNumberViewModel(IFileVersionExtractor fileVersionExtractor, IMessenger messenger)
            : base(messenger) {
            fileVersionExtractor.RequireNotNull("fileVersionExtractor");

            _versionNumber = "v" + fileVersionExtractor.Execute();
        }

        /// <summary>
        /// Castle's DoNotSelect keeps the container off this designer-only constructor.
        /// </summary>
        [DoNotSelect]
        public VersionNumberViewModel() {
            InitializeForDesigner();
        }

        public string VersionNumber {
            get { return _versionNumber; }
            private set {
                if (_versionNumber != value) {
                    _versionNumber = value;
                    RaisePropertyChanged(() => VersionNumber);
                }
            }
        }

        public void InitializeForDesigner() {
            _versionNumber = "v1.00.01";
        }
    }
}
