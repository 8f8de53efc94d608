namespace Telvevan.Components.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Runs a task without awaiting it at the call site. Cancellation is ignored and any other
    /// exception is written to the console instead of escaping the async void method.
    /// </summary>
    public static async void AndForget(this Task task)
    {
        // An already successful or canceled task needs no handling. A faulted task still goes on
        // so its exception is logged.
        if (task.IsCompletedSuccessfully || task.IsCanceled)
        {
            return;
        }

        try
        {
            // note: using default synchronization context
            await task.ConfigureAwait(false);
        }
        catch (OperationCanceledException) { }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static async void AndForget(this ValueTask task)
    {
        // Same rules as the Task overload. The ValueTask is awaited at most once here, so the
        // caller must not await it again.
        if (task.IsCompletedSuccessfully || task.IsCanceled)
        {
            return;
        }

        try
        {
            // note: using default synchronization context
            await task.ConfigureAwait(false);
        }
        catch (OperationCanceledException) { }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
