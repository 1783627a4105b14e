using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Melvivex.ShadowCastQb.Controllers
{
    /// <summary>
    /// a controller that manages headless/automatted installs - coordinating the workflow controllers and action paths:
    /// Install - Update, Uninstall - Modify, Repair
    /// </summary>
    public class HeadlessApplicationController : IApplicationController
    {
        /// <summary>
        /// Runs without a window, using the action from the command line.
        /// </summary>
        readonly ApplicationContext _context;
        private LaunchAction _action;

        public HeadlessApplicationController(ApplicationContext context)
        {
            _context = context;
            _action = _context.Bootstrapper.Command.Action;
        }

        /// <summary>
        /// start the install process, coordinating workflow operations
        /// </summary>
        /// <returns>the process return code</returns>
        public int Run()
        {
            // Each step blocks until it completes; a failed (negative) status stops the sequence and
            // is returned.
            int status = _context.DetectAsync().Result;
            if ( status < 0 )
            {
                return status;
            }
            status = _context.PlanAsync( _action ).Result;
            if ( status < 0 )
            {
                return status;
            }
            // Returns the apply status; any error detail in ApplyResult is not reported.
            status = _context.ApplyAsync().Result.Status;
            return status;
        }
    }
}
