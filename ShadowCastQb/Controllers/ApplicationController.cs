using Melvivex.ShadowCastQb.UI;

namespace Melvivex.ShadowCastQb.Controllers
{
    /// <summary>
    /// a controller that manages the interactive install process by coordinating the workflow controllers and action paths:
    /// Install - Update, Uninstall - Modify, Repair
    /// </summary>
    public class ApplicationController : IApplicationController
    {
        private readonly ApplicationContext _context;
        private readonly App _app;

        public ApplicationController(ApplicationContext context, App app)
        {
            _context = context;
            _app = app;
        }

        /// <summary>
        /// begin the install process, detect current installs, apply any required changes
        /// </summary>
        /// <returns>the overall status of the application install process</returns>
        public int Run()
        {
            int detectStatus = _context.DetectAsync().Result;
            // A failed (negative) status stops before any UI is shown and becomes the process result.
            if (detectStatus < 0)
            {
                return detectStatus;
            }
            // Blocks until the WPF application exits and returns its exit code.
            return _app.Run();
        }
    }
}
