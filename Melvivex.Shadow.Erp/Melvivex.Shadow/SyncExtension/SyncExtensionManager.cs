/*
 * Discovers, approves and owns sync extensions loaded from DLL files. Initialize scans the
 * "extensions" folder under the user application path and loads each DLL. It keeps each type that
 * implements ISyncExtension and carries ExtensionDescriptionAttribute, then sends the list with
 * ApproveExtension as a callback. Only approved entries passed back to that callback are created,
 * initialized and kept until Dispose disposes them. A failure while loading one file is logged,
 * and the other files are still scanned.
 */
namespace Melvivex.Shadow.SyncExtension
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using BusEvents;
    using RalveVio.Core.CodeContracts;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;

    public class SyncExtensionManager : ISyncExtensionManager, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SyncExtensionManager));
        private readonly IMessenger _messenger;
        /// <summary>
        /// Holds only extensions created through ApproveExtension; they are owned here and disposed
        /// by Dispose(true).
        /// </summary>
        private readonly List<ISyncExtension> _extensions = new List<ISyncExtension>();
        private bool _disposed;

        public SyncExtensionManager(IMessenger messenger)
        {
            messenger.RequireNotNull("messenger");
            this._messenger = messenger;
        }

        ~SyncExtensionManager()
        {
            // The finalizer path skips the extensions, so they are disposed only through an
            // explicit Dispose call.
            this.Dispose(false);
        }

        public void Initialize()
        {
            var msg = new AvailableSyncExtensionsChangedEvent(LoadExtensions(), this.ApproveExtension);

            this._messenger.Send(msg);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // After the first call the flag makes Dispose do nothing, so the extensions are
            // disposed and cleared once.
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._extensions.ForEach(x => x.Dispose());
                    this._extensions.Clear();
                }

                this._disposed = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static IList<AvailableSyncExtension> LoadExtensions()
        {
            var availableExtensions = new List<AvailableSyncExtension>();

            // A missing extensions folder yields null, treated as no files, so an empty list is
            // returned and Initialize still sends the event.
            var potentialAssemblyFiles = (GetPotentialAssemblies() ?? Enumerable.Empty<string>()).ToList();
            if (!potentialAssemblyFiles.Any())
            {
                return availableExtensions;
            }

            foreach (var file in potentialAssemblyFiles)
            {
                try
                {
                    ProcessAssemblyFile(file, availableExtensions);
                }
                catch (ReflectionTypeLoadException ex)
                {
                    Log.Error("LoadExtensions()", ex);

                    if (ex.LoaderExceptions != null)
                    {
                        Log.Error("Loader Exceptions:");
                        ex.LoaderExceptions.ToList().ForEach(x => Log.Error("Loader Exception:", x));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("LoadExtensions( )", ex);
                }
            }

            return availableExtensions;
        }

        private static IEnumerable<string> GetPotentialAssemblies()
        {
            var extensionsPath = Path.Combine(CurrentUserPath.MelvivexAppPath, "extensions");
            return !Directory.Exists(extensionsPath)
                ? null
                : Directory.GetFiles(extensionsPath, "*.dll");
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFile")]
        private static void ProcessAssemblyFile(string file, ICollection<AvailableSyncExtension> availableExtensions)
        {
            Log.DebugFormat("Attempting to load extension assembly: {0}", file);

            var assembly = Assembly.LoadFile(file);

            Log.DebugFormat("Loaded assembly: {0}", assembly.FullName);

            foreach (var type in assembly.GetTypes())
            {
                // 1. Look for something that implements ISyncExtension

                if (!typeof(ISyncExtension).IsAssignableFrom(type))
                {
                    // Types that do not implement ISyncExtension are skipped without a log entry.
                    continue;
                }

                Log.DebugFormat("Found extension type: {0}", type.AssemblyQualifiedName);

                // 2. Add it to the list of extensions; using the name provided by the Extension Description attribute

                var extensionDescriptor = type
                    .GetCustomAttributes(typeof(ExtensionDescriptionAttribute), false)
                    .FirstOrDefault();

                if (extensionDescriptor == null)
                {
                    continue;
                }

                var name = ((ExtensionDescriptionAttribute)extensionDescriptor).Name;

                Log.DebugFormat("Extension name: {0}", name);

                // IsApproved is left false here, so ApproveExtension ignores this entry unless the
                // flag is set before the callback.
                var extension = new AvailableSyncExtension
                {
                    Name = name,
                    ExtensionType = type,
                };

                availableExtensions.Add(extension);
            }
        }

        private void ApproveExtension(AvailableSyncExtension extension)
        {
            // Unapproved entries are ignored, so the callback can be invoked for every listed
            // extension.
            if (!extension.IsApproved) return;

            // The type needs a public parameterless constructor; if construction or Initialize
            // throws, nothing is added to the list.
            var instance = (ISyncExtension)Activator.CreateInstance(extension.ExtensionType);
            instance.Initialize();

            this._extensions.Add(instance);
        }
    }
}
