using Velopack;

namespace Cafe.F1.Client;

/// <summary>
/// Updates through Velopack from the configured source. A copy that Velopack did not install, or
/// that has no update source, reports Unavailable and never checks.
/// </summary>
internal sealed class VelopackUpdateService : IApplicationUpdateService
{
    private readonly UpdateManager? _manager;
    private UpdateInfo? _update;

    public VelopackUpdateService(string? updateSource)
    {
        var manager = updateSource is null ? null : new UpdateManager(updateSource);
        // A manager for a copy Velopack did not install is dropped, so every method below returns
        // early.
        _manager = manager?.IsInstalled == true ? manager : null;
        Status = new ApplicationUpdateStatus(
            _manager is null ? ApplicationUpdateState.Unavailable : ApplicationUpdateState.Idle,
            _manager?.CurrentVersion?.ToString()
                ?? typeof(VelopackUpdateService).Assembly.GetName().Version?.ToString(3)
                ?? "0.1.0",
            (_manager is null ? null : Velopack.Locators.VelopackLocator.Current.Channel) ?? "development",
            null,
            null,
            null,
            null);
    }

    public event EventHandler<ApplicationUpdateStatus>? StatusChanged;

    public ApplicationUpdateStatus Status { get; private set; }

    public async Task CheckAsync(CancellationToken cancellationToken = default)
    {
        if (_manager is null)
        {
            return;
        }

        SetStatus(Status with { State = ApplicationUpdateState.Checking, Message = null });
        try
        {
            // WaitAsync only abandons the wait on cancellation; the check itself is not given the
            // token.
            _update = await _manager.CheckForUpdatesAsync().WaitAsync(cancellationToken).ConfigureAwait(false);
            SetStatus(Status with
            {
                State = _update is null ? ApplicationUpdateState.Current : ApplicationUpdateState.Available,
                AvailableVersion = _update?.TargetFullRelease.Version.ToString(),
                LastCheckedAt = DateTimeOffset.Now
            });
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            // Cancellation passes through to the caller; any other failure becomes an Error status
            // carrying its message.
            SetStatus(Status with
            {
                State = ApplicationUpdateState.Error,
                Message = exception.Message,
                LastCheckedAt = DateTimeOffset.Now
            });
        }
    }

    public async Task DownloadAsync(CancellationToken cancellationToken = default)
    {
        // Downloading needs an earlier CheckAsync that found an update; otherwise this does
        // nothing.
        if (_manager is null || _update is null)
        {
            return;
        }

        SetStatus(Status with { State = ApplicationUpdateState.Downloading, DownloadProgress = 0, Message = null });
        try
        {
            await _manager.DownloadUpdatesAsync(
                    _update,
                    progress => SetStatus(Status with { DownloadProgress = progress }),
                    cancellationToken)
                .ConfigureAwait(false);
            SetStatus(Status with { State = ApplicationUpdateState.ReadyToRestart, DownloadProgress = 100 });
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            SetStatus(Status with { State = ApplicationUpdateState.Error, Message = exception.Message });
        }
    }

    public void BeginApplyAndRestart()
    {
        if (_manager is null || _update is null)
        {
            return;
        }

        // The updater waits for this process to exit before applying, so the caller still has to
        // shut the app down.
        _manager.WaitExitThenApplyUpdates(_update.TargetFullRelease, silent: false, restart: true);
    }

    /// <summary>
    /// StatusChanged fires on whatever thread calls this, often a pool thread after
    /// ConfigureAwait(false), progress callbacks included.
    /// </summary>
    private void SetStatus(ApplicationUpdateStatus status)
    {
        Status = status;
        StatusChanged?.Invoke(this, status);
    }
}
