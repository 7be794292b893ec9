using System.Threading.Tasks;

namespace RennoRo.Sdk.Utilities;

/// <summary>
/// Interface for retrying raw or generic tasks
/// </summary>
public interface IRetryStrategy
{
    /// <summary>
    /// Raw task
    /// </summary>
    /// <param name="task">Task to retry</param>
    /// <returns>Task which might return exception</returns>
    Task Retry(System.Func<Task> task);
    /// <summary>
    /// Generic task
    /// </summary>
    /// <param name="task">Task to retry</param>
    /// <typeparam name="T">Return type of the task</typeparam>
    /// <returns>Task which might return exception after retry</returns>
    Task<T> Retry<T>(System.Func<Task<T>> task);
}
