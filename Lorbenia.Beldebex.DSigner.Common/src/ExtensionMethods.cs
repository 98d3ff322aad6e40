using System;
using System.Threading;
using System.Threading.Tasks;

internal static class ExtensionMethods
{
    /// <summary>
    /// Converting .NET async task into async task, which can be cancelled
    /// </summary>
    /// <typeparam name="T">result type of the task</typeparam>
    /// <param name="p_task">task, which can be cancelled</param>
    /// <param name="p_cancellationToken">token, which cancels the waiting</param>
    /// <returns>it is awaited by using .NET 4.5 feature await</returns>
    public static async Task<T> WithCancellation<T>(this Task<T> p_task, CancellationToken p_cancellationToken)
    {
        // A token already cancelled throws at once without awaiting the task.
        if (p_cancellationToken.IsCancellationRequested)
        {
            throw new OperationCanceledException(p_cancellationToken);
        }
        var l_tcs = new TaskCompletionSource<T>();
        // Disposing the registration when leaving the block stops a later cancellation from
        // touching the completion source.
        using (p_cancellationToken.Register(() => l_tcs.TrySetCanceled()))
        {
            Task<T> l_completed = await Task.WhenAny(p_task, l_tcs.Task).ConfigureAwait(false);
            // On cancellation only the wait ends; the original task keeps running and its result
            // or fault is not observed here.
            if (p_task != l_completed)
            {
                throw new OperationCanceledException(p_cancellationToken);
            }
        }
        // Awaiting again rethrows the task's own exception if it faulted.
        return await p_task.ConfigureAwait(false);
    }
}
