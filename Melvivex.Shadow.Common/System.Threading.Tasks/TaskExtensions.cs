using System.Threading;
using System.Threading.Tasks;
using Melvivex.Shadow.Core.Diagnostics;
using RalveVio.Core.CodeContracts;

namespace System.Threading.Tasks
{
    /// <summary>
    /// Extension methods for tasks.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Used to observe a task exception.
        /// </summary>
        /// <param name="task">The task to be observed.</param>
        public static void ObserveException(this Task task)
        {
            // Throws when the task itself is null; a task that is not faulted is left alone.
            task.RequireNotNull(() => task);

            if (!task.IsFaulted)
            {
                return;
            }

            // Handle with a predicate that accepts everything marks every inner exception as
            // observed, so the faulted task no longer raises an unobserved-exception error when it
            // is collected.
            var ex = task.Exception;
            ex.RequireNotNull("ex");
            ex.Handle(x => true);

            // Flatten unwraps nested AggregateExceptions so the log shows each underlying failure
            // once.
            SyncLogger.Error(ex.Flatten());
        }

        /// <summary>
        /// Runs an Action asynchronously on the specified TaskScheduler and return it's results.
        /// </summary>
        /// <param name="factory">TaskFactory instance.</param>
        /// <param name="action">Action to run.</param>
        /// <param name="scheduler">Specified task scheduler</param>
        /// <returns>Action result.</returns>
        public static Task StartNew(this TaskFactory factory, Action action, TaskScheduler scheduler)
        {
            factory.RequireNotNull(() => factory);

            // Passing CancellationToken.None and TaskCreationOptions.None makes the scheduler the
            // only thing that differs from the plain StartNew overload.
            return factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
        }

        /// <summary>
        /// Runs an Func asynchronously on the specified TaskScheduler and return it's results.
        /// </summary>
        /// <typeparam name="TResult">Result type.</typeparam>
        /// <param name="factory">TaskFactory instance.</param>
        /// <param name="function">Function to run.</param>
        /// <param name="scheduler">Specified task scheduler</param>
        /// <returns>Function result.</returns>
        public static Task<TResult> StartNew<TResult>(this TaskFactory<TResult> factory, Func<TResult> function,
            TaskScheduler scheduler)
        {
            factory.RequireNotNull(() => factory);
            
            // Same as the non-generic overload, but the task carries the function's result.
            return factory.StartNew(function, CancellationToken.None, TaskCreationOptions.None, scheduler);
        }
    }
}
