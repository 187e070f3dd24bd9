/*
 * Keeps one primary process per logon session through a named mutex, and lets later launches
 * signal that primary through a named auto-reset event. Acquire opens both handles, and a
 * secondary launch sets the event at once. The primary calls ListenForActivation to run a callback
 * on each signal until Dispose stops the wait and releases the mutex.
 */
namespace Cafe.F1.Client;

internal sealed class SingleInstanceLease : IDisposable
{
    private readonly Mutex _mutex;
    private readonly EventWaitHandle _activation;
    private readonly CancellationTokenSource _stop = new();
    private bool _ownsMutex;
    private Task _listener = Task.CompletedTask;

    private SingleInstanceLease(Mutex mutex, EventWaitHandle activation, bool ownsMutex)
    {
        _mutex = mutex;
        _activation = activation;
        _ownsMutex = ownsMutex;
    }

    public static SingleInstanceLease Acquire()
    {
        // The Local\ prefix scopes both names to the current session; ownsMutex is false when
        // another process already created the mutex.
        var mutex = new Mutex(initiallyOwned: true, "Local\\FenraDex.F1.Client", out var ownsMutex);
        var activation = new EventWaitHandle(
            false,
            EventResetMode.AutoReset,
            "Local\\FenraDex.F1.Client.Activate");
        if (!ownsMutex)
        {
            activation.Set();
        }

        return new SingleInstanceLease(mutex, activation, ownsMutex);
    }

    public bool IsPrimary => _ownsMutex;

    public void ListenForActivation(Action activate)
    {
        ArgumentNullException.ThrowIfNull(activate);
        _listener = Task.Run(() =>
        {
            var handles = new WaitHandle[] { _activation, _stop.Token.WaitHandle };
            // WaitAny returns 0 only for the activation event; a cancelled stop token returns 1
            // and ends the loop.
            while (WaitHandle.WaitAny(handles) == 0)
            {
                activate();
            }
        });
    }

    public void Dispose()
    {
        _stop.Cancel();
        // The listener ends before the handles it waits on are disposed. Activate only posts to
        // the UI thread, so this wait does not block on it.
        _listener.Wait();
        // ReleaseMutex must run on the thread that acquired the mutex, so Dispose belongs on the
        // thread that called Acquire.
        if (_ownsMutex)
        {
            _mutex.ReleaseMutex();
            _ownsMutex = false;
        }

        _activation.Dispose();
        _stop.Dispose();
        _mutex.Dispose();
    }
}
