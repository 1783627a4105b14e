/*
 * Hosts the installer's managed bootstrapper application. It builds the Bundle model at startup,
 * updates it from the engine's detect and plan callbacks, then runs either a headless or a WPF
 * controller and passes that controller's result to Engine.Quit. The detect handlers record the
 * install state and the existing version, which drive IsUpgrade. The plan handlers use that to
 * request removal of related bundles, hold back prerequisite packages, and store each package's
 * planned execute action for the plan views. A Unity container built in Run shares the bundle and
 * single instances of the shell, page view models, PageFactory and NavigateCommand.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Melvivex.ShadowCastQb.Controllers;
using Melvivex.ShadowCastQb.UI;
using Melvivex.ShadowCastQb.ViewModels;
using Melvivex.ShadowCastQb.Data;

namespace Melvivex.ShadowCastQb
{
    public class ShadowBootstrapper : BootstrapperApplication
    {
        /// <summary>
        /// Set only in Run from the -devmode switch, and read by OnPlanPackageBegin.
        /// </summary>
        private bool _skipPrerequisites;
        private Bundle _bundle;

        public Bundle Bundle {
            get { return _bundle; }
        }

        public bool SkipPrerequisites {
            get {
                return _skipPrerequisites;
            }
        }

        protected override void Run() {
            int exitCode = -1;

            // Development flag to skip redist install. The command line is split here rather than by
            // Command.GetCommandLineArgs, which calls into Windows' shell32.
            var commandlineArgs = (Command.CommandLine ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Contains compares whole tokens with ordinal equality, so -devmode must appear as its
            // own space-separated word, in exactly that case.
            _skipPrerequisites = commandlineArgs.Contains("-devmode");

            IApplicationController controller = null;
            using (var composition = new UnityContainer()) {
                RegisterComposition(composition);

                var context = new ApplicationContext(this);
                // Display None and Embedded take the headless path, and every other display mode
                // builds the WPF controller.
                if (this.Command.Display == Display.None || this.Command.Display == Display.Embedded) {
                    controller = new HeadlessApplicationController(context);
                }else {
                    controller = CreateInteractiveController(composition, context);
                }

                // The controller's result becomes the exit code handed to the engine. It runs inside
                // the using block, as the WPF application resolves its shell from the container.
                exitCode = controller.Run();
            }

            this.Engine.Quit(exitCode);
        }

        /// <summary>
        /// Kept out of Run so that the headless path never loads the WPF assemblies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IApplicationController CreateInteractiveController(UnityContainer composition, ApplicationContext context) {
            return new ApplicationController(context, composition.Resolve<UI.App>());
        }

        protected override void OnStartup(StartupEventArgs args) {
            var manifestFactory = new ManifestBundleFactory();
            // Run's container registration and all the detect and plan handlers below read
            // _bundle, so it is filled here at startup.
            _bundle = manifestFactory.ResolveBundle();
            _bundle.PlannedAction = this.Command.Action;
            _bundle.BundleVersion = this.Engine.VersionVariables["WixBundleVersion"];

            // The action is only logged and does not feed the Bundle model.
            string action = this.Engine.StringVariables["WixBundleAction"];
            this.Engine.Log(LogLevel.Standard, action);

            base.OnStartup(args);
        }

        protected override void OnDetectBegin(DetectBeginEventArgs args) {
            _bundle.IsInstalled = args.Installed;
            base.OnDetectBegin(args);
        }

        protected override void OnDetectComplete(DetectCompleteEventArgs args) {
            this.Engine.CloseSplashScreen();
            base.OnDetectComplete(args);
        }

        protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args) {
            // Only an Upgrade relation sets ExistingVersion. If several are reported, the last one
            // wins.
            if (args.RelationType == RelationType.Upgrade) {
                _bundle.ExistingVersion = args.Version;
            }
            if (args.Operation == RelatedOperation.Downgrade) {
                this.Engine.Log(LogLevel.Standard, "newer version of product is already installed");
            }

            base.OnDetectRelatedBundle(args);
        }

        protected override void OnPlanPackageBegin(PlanPackageBeginEventArgs args) {
            if (args.PackageId == null) { return; }
            var package = this.Bundle.Packages.FirstOrDefault(pkg => pkg.Id == args.PackageId);
            if (package != null) {
                // A package counts as a prerequisite when its Description contains prerequisites
                // in any letter case. Example: on uninstall the engine asks for Absent, which
                // becomes None, so the prerequisite stays installed. In devmode every request for
                // such a package becomes None.
                if (package.Description != null && package.Description.IndexOf("prerequisites", StringComparison.OrdinalIgnoreCase) >= 0) {
                    if (this.SkipPrerequisites || args.State == RequestState.Absent) {
                        args.State = RequestState.None;
                    }
                }
            }

            base.OnPlanPackageBegin(args);
        }

        protected override void OnPlanPackageComplete(PlanPackageCompleteEventArgs args) {
            // The ExecuteAction recorded here is what InstallPlanViewModel and
            // UninstallPlanViewModel filter on. Those views read it in their constructors, so they
            // must be built after planning.
            var package = _bundle.Packages.FirstOrDefault(pkg => pkg.Id == args.PackageId);
            if (package != null) {
                package.ExecuteAction = args.Execute;
            }
            base.OnPlanPackageComplete(args);
        }

        protected override void OnPlanRelatedBundle(PlanRelatedBundleEventArgs args) {
            // When this bundle is newer than the detected one, the related bundle is asked to be
            // removed.
            if (_bundle.IsUpgrade) {
                this.Engine.Log(LogLevel.Standard, "Setting Bundle to Absent for processing upgrade: " + args.BundleId);
                args.State = RequestState.Absent;
            }
            base.OnPlanRelatedBundle(args);
        }

        private void RegisterComposition(UnityContainer unity) {
            // Maps a page name to the NotificationObject registered under it, for example Welcome
            // to WelcomeViewModel. PageFactory receives this delegate through its constructor.
            Func<string, NotificationObject> resolve =
                name => unity.Resolve<NotificationObject>(name);

            // Each ContainerControlledLifetimeManager makes the container return one shared
            // instance, so every resolve of NavigateCommand, the shell view model or a named page
            // gets the same object until the container is disposed at the end of Run's using
            // block.
            unity.RegisterInstance<BootstrapperApplication>(this)
                .RegisterInstance(this)
                .RegisterInstance(_bundle)
                .RegisterType<ShellViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<NotificationObject, WelcomeViewModel>("Welcome", new ContainerControlledLifetimeManager())
                .RegisterType<NotificationObject, InstallPlanViewModel>("InstallPlan", new ContainerControlledLifetimeManager())
                .RegisterType<PageFactory>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(resolve))
                .RegisterType<NavigateCommand>(new ContainerControlledLifetimeManager());
        }
    }
}
