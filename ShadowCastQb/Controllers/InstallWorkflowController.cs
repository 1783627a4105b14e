/*
 * Drives the interactive install or update screens. The start path publishes the plan page, whose
 * command runs the install; that shows a progress page and then applies the changes already
 * planned. When apply finishes, a failure or completion page is built from the result and
 * published back on the thread that created the controller. The controller must therefore be
 * constructed on the UI thread, as App does, because it captures that thread's synchronization
 * context.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb.ViewModels;

namespace Melvivex.ShadowCastQb.Controllers
{
    public class InstallWorkflowController
    {
        private readonly TaskScheduler _scheduler;
        private readonly ShellViewModel _shell;
        private readonly BootstrapperApplication _bootstrapper;
        private readonly ApplicationContext _context;

        public InstallWorkflowController(ShellViewModel shell, ApplicationContext context)
        {
            _context = context;
            _bootstrapper = _context.Bootstrapper;
            _shell = shell;
            _bootstrapper.ApplyBegin += this.HandleApplyBegin;
            // Throws if the current thread has no synchronization context. The captured scheduler
            // is what PublishViewAsync uses to run Publish on the UI thread.
            _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        public void Start()
        {
            this.Welcome();
        }

        public void Welcome()
        {
            this.ShowComponents();
        }

        public void ShowComponents()
        {
            var model = new InstallPlanViewModel( new DelegateCommand(DoInstall), _context );
            // For an upgrade bundle the plan page text changes to update wording; otherwise the
            // view model's own defaults stay.
            if ( _context.Bundle.IsUpgrade )
            {
                model.HeaderText = "Update";
                model.InstallCommandText = "Agree & Update";
            }
            _shell.Publish( model );
        }

        public void Installing()
        {
            var cmd = new DelegateCommand( Close );
            var model = new InstallProgressViewModel( cmd );
            if ( _context.Bundle.IsUpgrade )
            {
                model.HeaderText = "Updating";
            }
            // Each call adds a handler that updates this view model's bar from the engine's
            // overall percentage.
            _bootstrapper.Progress += ( sender, e ) => model.Progress = e.OverallPercentage;
            _shell.Publish( model );
        }

        public void Close()
        {
            Application.Current.Shutdown();
        }

        void DoInstall()
        {
            Installing();
            // Apply runs only after App has already waited for PlanAsync, so the engine has a plan
            // to execute.
            _context.ApplyAsync()
                .ContinueWith( ( tsk ) =>
                                   {
                                       // The continuation runs on a pool thread, so views are
                                       // handed to PublishViewAsync rather than published
                                       // directly.
                                       ApplyResult result = tsk.Result;
                                       if ( result.Status < 0 )
                                       {
                                           var installationFailed = new InstallationFailedViewModel();
                                           // The detail text is set only when an Error event
                                           // arrived during apply; otherwise the failure page
                                           // keeps its defaults.
                                           if ( result.Error != null )
                                           {
                                               installationFailed.MessageText =
                                                   "The following message was returned:";
                                               installationFailed.ContentText = result.Error.ErrorMessage;
                                           }
                                           this.PublishViewAsync( installationFailed );
                                       }
                                       else
                                       {
                                           var installationComplete = new CompleteViewModel();
                                           // IsUpgrade is checked first, so a bundle marked as
                                           // both upgrade and uninstall shows the update header.
                                           if ( _context.Bundle.IsUpgrade )
                                           {
                                               installationComplete.HeaderText = "Update Successful";
                                           }
                                           else if ( _context.Bundle.IsUninstall )
                                           {
                                               installationComplete.HeaderText = "Uninstall Successful";
                                           }
                                           this.PublishViewAsync( installationComplete );
                                       }
                                   } );
        }

        Task PublishViewAsync( Microsoft.Practices.Prism.ViewModel.NotificationObject view )
        {
            return Task.Factory.StartNew( () => _shell.Publish( view ),
                                          System.Threading.CancellationToken.None,
                                          TaskCreationOptions.None,
                                          _scheduler );
        }

        void HandleApplyBegin( object sender, ApplyBeginEventArgs e )
        {
        }
    }
}
