/*
 * Helpers that connect tasks and blocking code: they wait on a task and rethrow any failure as a
 * DBridgeException, or they build a task that has already failed.
 */
using System;
using System.Threading.Tasks;

using Lorbenia.Beldebex.DBridge2Net;

public class AsyncUtils {

    public static void GetOrThrow(Task task) {
        try {
            task.Wait();
        } catch (Exception e) {
            // Wait reports failures wrapped in AggregateException; the new exception keeps that as
            // its cause and gets the general code DB200.
            throw new DBridgeException(e);
        }
    }

    public static U GetOrThrow<U>(Task<U> task) {
        try {
            task.Wait();
            return task.Result;
        } catch (Exception e) {
            throw new DBridgeException(e);
        }
    }

    public static Task<U> FailedFuture<U>(Exception ex) {
        if (ex == null) {
            throw new ArgumentNullException();
        }
        TaskCompletionSource<U> tcs = new TaskCompletionSource<U>();
        tcs.SetException(ex);
        return tcs.Task;
    }
}
