/*
 * Resolves view models from the CommonServiceLocator container on each request. Whether an
 * instance is new or shared depends on the container's registrations. Settings and
 * PleaseWaitViewModel set properties on the resolved instance before returning it.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Melvivex.Shadow.Adapter.Shared.ViewModels.Settings;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.ViewModels;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class SharedViewModelFactory : ISharedViewModelFactory
    {
        public IViewModel Welcome
        {
            get { return Create<WelcomeViewModel>(); }
        }

        public IBackupERPDbViewModel BackupERPDatabase
        {
            get { return Create<BackupERPDatabaseViewModel>(); }
        }

        public IViewModel Dashboard
        {
            get { return Create<DashboardViewModel>(); }
        }
        
        public IViewModel Settings(SettingsTabEnum tabIndex)
        {
            var model = Create<SettingsViewModel>();
            model.TabIndex = (int) tabIndex;

            return model;
        }

        public IViewModel PleaseWaitViewModel<TCompletion>(string operationDescription, Action operation, TCompletion completionMessage, object token)
        {
            // Returned with its Operation set but not started; the work begins only when OnInvoke
            // is called.
            var model = Create<PleaseWaitViewModel<TCompletion>>();
            model.OperationDescription = operationDescription;
            model.Operation = operation;
            model.CompletionMessage = completionMessage;
            model.Token = token;

            return model;
        }

        private static T Create<T>()
        {
            try
            {
                return ServiceLocator.Current.GetInstance<T>();
            }
            catch (Exception e)
            {
                var log = log4net.LogManager.GetLogger(typeof(SharedViewModelFactory));

                log.Fatal(e);
                throw;
            }
        }
    }
}
