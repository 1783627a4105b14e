/*
 * Wraps the WiX bootstrapper so the detect, plan and apply phases can be awaited as tasks. Each
 * async method subscribes to the matching completion event, starts the engine call, and returns a
 * task that the event handler completes. Controllers run the phases in order (detect, then plan,
 * then apply), and they log or read bundle details through this same object.
 */
using System.Threading.Tasks;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Melvivex.ShadowCastQb.Controllers
{
    public class ApplicationContext
    {
        private readonly ShadowBootstrapper _bootstrapper;
        private readonly Engine _engine;

        public ApplicationContext(ShadowBootstrapper bootstrapper)
        {
            _bootstrapper = bootstrapper;
            _engine = _bootstrapper.Engine;
        }

        public BootstrapperApplication Bootstrapper
        {
            get { return _bootstrapper; }
        }

        public Engine Engine
        {
            get { return _bootstrapper.Engine; }
        }

        public Bundle Bundle
        {
            get
            {
                return _bootstrapper.Bundle;
            }
        }

        public void Log( LogLevel level, string message )
        {
            this.Engine.Log( level, message );
        }

        /// <summary>
        /// beginning of the install workflow - detect current installations
        /// </summary>
        /// <returns>the detection status</returns>
        public Task<int> DetectAsync()
        {
            var tcs = new TaskCompletionSource<int>();
            // TrySetResult ignores a second completion, so a repeated DetectComplete after the
            // task is done does not throw. The handler is attached before Detect starts so that a
            // quick completion cannot be missed.
            _bootstrapper.DetectComplete += ( sender, e ) => tcs.TrySetResult( e.Status );
            _engine.Detect();
            return tcs.Task;
        }

        /// <summary>
        /// plans the apply operation (see wix docs for details)
        /// </summary>
        /// <param name="action">the action to perform</param>
        /// <returns>planning result</returns>
        public Task<int> PlanAsync( LaunchAction action )
        {
            var tcs = new TaskCompletionSource<int>();
            _bootstrapper.PlanComplete += ( sender, e ) => tcs.TrySetResult( e.Status );
            _engine.Plan( action );
            return tcs.Task;
        }

        /// <summary>
        /// applies the packages
        /// </summary>
        /// <returns>the result status of the applied packages</returns>
        public Task<ApplyResult> ApplyAsync()
        {
            var tcs = new TaskCompletionSource<ApplyResult>();
            // Captured by both handlers. The Error handler records the most recent engine error,
            // and ApplyComplete copies whatever was recorded into the result, leaving Error null
            // when none was raised.
            ApplyError applyError = null;

            _bootstrapper.ApplyComplete += ( sender, e ) =>
            {
                var result = new ApplyResult() { Status = e.Status, Error = applyError };
                tcs.TrySetResult( result );
            };

            _bootstrapper.Error += (sender, e) => 
            {
                applyError = new ApplyError() { ErrorCode = e.ErrorCode, ErrorMessage = e.ErrorMessage };
            };
            // Passes no parent window handle to the engine.
            _engine.Apply( System.IntPtr.Zero );
            return tcs.Task;
        }
    }

    public class ApplyResult
    {
        public int Status { get; set; }
        public ApplyError Error { get; set; }
    }

    public class ApplyError
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
