using System;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb.ViewModels;

namespace Melvivex.ShadowCastQb.Controllers
{
    /// <summary>
    /// Drives the uninstall screens: review, progress, then completion.
    /// </summary>
    public class UninstallWorkflowController
    {
        private readonly ShellViewModel _shell;
        private readonly BootstrapperApplication _bootstrapper;
        private readonly ApplicationContext _context;

        public UninstallWorkflowController( ShellViewModel shell, ApplicationContext context )
        {
            _shell = shell;
            _context = context;
            _bootstrapper = this._context.Bootstrapper;
        }

        /// <summary>
        /// starts the modify-repair-uninstall process
        /// </summary>
        public void Start()
        {
            this.Review();
        }

        /// <summary>
        /// presents the user with uninstall options
        /// </summary>
        public void Review()
        {
            var cmd = new DelegateCommand( DoUninstall );
            var model = new UninstallPlanViewModel( cmd, _context.Bundle );
            _shell.Publish( model );
        }        

        public void Close()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// execute uninstall action
        /// </summary>
        void DoUninstall()
        {
            var cmd = new DelegateCommand(Close);            
            var model = new InstallProgressViewModel( cmd) 
                {
                    HeaderText = "Uninstalling" 
                };            
            _bootstrapper.Progress += ( sender, e ) => model.Progress = e.OverallPercentage;
            _shell.Publish( model );

            // The continuation shows the completion page only when the apply succeeds, and
            // it publishes from a pool thread rather than through a UI scheduler.
            _context.ApplyAsync().ContinueWith( ( tsk ) =>
                {
                    if ( tsk.IsFaulted || tsk.IsCanceled || tsk.Result.Status < 0 )
                        model.HeaderText = "Uninstall failed";
                    else
                        this.ApplyComplete();
                } );
        }      

        void ApplyComplete()
        {
            var model = new CompleteViewModel();
            _shell.Publish( model );
        }
    }
}
