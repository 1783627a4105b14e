/*
 * Starts the WPF installer window. On startup it names the shell after the bundle, plans uninstall
 * or install and waits for the plan, then hands the shell's view model to the matching workflow
 * controller before showing the window.
 */
using System;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb.Controllers;

namespace Melvivex.ShadowCastQb.UI
{
    public class App : Application
    {
        readonly Func<Shell> _shellFactory;
        readonly ApplicationContext _context;
        public App( Func<Shell> shellFactory,ApplicationContext context )
        {
            _shellFactory = shellFactory;
            _context = context;
            if ( ResourceAssembly == null )
            {
                ResourceAssembly = typeof ( App ).Assembly;
            }
        }

        protected override void OnStartup( System.Windows.StartupEventArgs e )
        {
            base.OnStartup( e );
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            var shell = _shellFactory();
            shell.Title = string.Format( "{0} Installer", _context.Bundle.DisplayName );
            // Planning blocks the UI thread until PlanComplete fires, and it finishes before any
            // workflow page can start an apply.
            if ( _context.Bundle.IsUninstall )
            {
                _context.PlanAsync( LaunchAction.Uninstall ).Wait();
                var uinstController = new UninstallWorkflowController( shell.Model,_context );
                uinstController.Start();
            }
            else
            {
                var action = LaunchAction.Install;
                _context.PlanAsync( action ).Wait();
                var instController = new InstallWorkflowController(shell.Model,_context);
                instController.Start();
            }

            this.MainWindow = shell;
            shell.Show();
        }
        /// <summary>
        /// Every exit sets the exit code to -1, which Application.Run returns.
        /// </summary>
        protected override void OnExit( ExitEventArgs e )
        {
            e.ApplicationExitCode = -1;
        }
    }
}
