using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    /// <summary>
    /// <see cref="Task" /> factory for tasks which run in background.
    /// </summary>
    internal class BackgroundTaskFactory
    {
        /// <summary>
        /// Queues a cancellable, long-running task on a dedicated background thread.
        /// </summary>
        /// <param name="function">Task to execute.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the work.</param>
        /// <typeparam name="T">Return value</typeparam>
        public static Task Start<T>(Func<T> function, CancellationToken cancellationToken) =>
            Task.Factory.StartNew(
                function,
                cancellationToken,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default);
    }
}
