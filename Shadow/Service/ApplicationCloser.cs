using System;
using System.Windows;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Services;

namespace Melvivex.Shadow.Service
{
    /// <summary>
    /// Basic implementation of <see cref="IApplicationCloser"/>.
    /// </summary>
    public class ApplicationCloser: IApplicationCloser
    {
        private readonly ISyncAgentContext _context;

        /// <summary>
        /// Initialize a new instance of the <see cref="ApplicationCloser" />.
        /// </summary>
        /// <param name="context">The context.</param>
        public ApplicationCloser(ISyncAgentContext context)
        {
            context.RequireNotNull("context");
            _context = context;
        }

        /// <summary>
        /// Close the application properly.
        /// </summary>
        public void Execute()
        {
            _context.SetIsShuttingDown(true);
            Application.Current.Shutdown(0);
        }

        /// <summary>
        /// Force a crash to close the application and report its error.
        /// </summary>
        /// <param name="ex">An exception that has been raised before that.</param>
        public void Crash(Exception ex)
        {
            Action action = () => { throw ex; };
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
