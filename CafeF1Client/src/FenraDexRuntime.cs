/*
 * Enrolls this machine with a device API, pairs one player at a time, records that player's
 * loopback UDP telemetry into a local capture store, and hands closed captures to a background
 * upload worker. InitializeAsync must run first. It loads the saved registration and starts three
 * loops: the upload worker, a control loop that sends a heartbeat every two seconds, and a loop
 * that refreshes store counts every second. Public operations and each control pass take
 * _lifecycle, so play session, challenge, pairing and capture changes never overlap. _statusGate
 * guards the fields copied into status snapshots. Each heartbeat answer decides whether the player
 * capture starts, restarts or stops.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Collection;
using Cafe.F1.Infrastructure.Configuration;
using Cafe.F1.Infrastructure.Remote;
using Cafe.F1.Infrastructure.Storage;
using Cafe.F1.Infrastructure.Udp;
using Cafe.F1.Infrastructure.Upload;

namespace Cafe.F1.Client;

/// <summary>
/// Owns the collaborators it builds or receives, including the HttpClient, and disposes them in
/// DisposeAsync after StopAsync has ended all background work.
/// </summary>
internal sealed class FenraDexRuntime : IAsyncDisposable
{
    /// <summary>
    /// Free space required on the data drive, 1 GiB; EnsureDiskCapacity throws an IOException below
    /// it, which keeps a capture from starting or fails the datagram being captured.
    /// </summary>
    private const long MinimumFreeBytes = 1024L * 1024L * 1024L;
    /// <summary>
    /// Pause between control passes; it is taken after _lifecycle is released, so public operations
    /// can run between passes.
    /// </summary>
    private static readonly TimeSpan ControlPollInterval = TimeSpan.FromSeconds(2);
    /// <summary>
    /// A held challenge with this much time or less left is replaced on the next pass; with 15
    /// seconds left, 15 ≤ 20, so a new one is requested.
    /// </summary>
    private static readonly TimeSpan ChallengeRefreshWindow = TimeSpan.FromSeconds(20);
    /// <summary>
    /// How long a capture stays open after a session-ended packet when no final-classification
    /// packet arrives.
    /// </summary>
    private static readonly TimeSpan FinalClassificationWaitWindow = TimeSpan.FromMinutes(5);
    /// <summary>
    /// How long a capture stays open after a final-classification packet, so packets that follow it
    /// are still recorded.
    /// </summary>
    private static readonly TimeSpan FinalHistoryWaitWindow = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Per-player capture state shared by the UDP receiver callback and the 100 ms flush loop; Gate
    /// makes them take turns on the collector, batcher and timestamps.
    /// </summary>
    private sealed class PlayerCapture
    {
        public PlayerCapture(Guid playSessionId, CancellationTokenSource stop)
        {
            PlaySessionId = playSessionId;
            Stop = stop;
            Gate = new SemaphoreSlim(1, 1);
            // Continuations run asynchronously, so the waiter in StartPlayerCaptureCoreAsync does
            // not resume inline on the receiver's thread when TrySetResult is called.
            ReceiverReady = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            RunTask = Task.CompletedTask;
        }

        public Guid PlaySessionId { get; }
        public CancellationTokenSource Stop { get; }
        public SemaphoreSlim Gate { get; }
        public TaskCompletionSource ReceiverReady { get; }
        public Task RunTask { get; set; }
        /// <summary>
        /// The capture for the current session UID and the collector writing into it; both are set
        /// together in CaptureDatagramAsync and cleared together in CloseCurrentCaptureAsync.
        /// </summary>
        public LocalRaceCapture? ActiveCapture { get; set; }
        public TelemetryCollector? Collector { get; set; }
        /// <summary>
        /// Created on the first packet that has no readable header or has a zero session UID, and
        /// kept until the player capture stops.
        /// </summary>
        public LocalRaceCapture? DiagnosticCapture { get; set; }
        public TelemetryBatcher? DiagnosticBatcher { get; set; }
        /// <summary>
        /// End-of-session markers read by ShouldFinalizeCapture; CloseCurrentCaptureAsync clears
        /// them so they never carry over to the next capture.
        /// </summary>
        public DateTimeOffset? TerminalPacketAt { get; set; }
        public DateTimeOffset? FinalClassificationPacketAt { get; set; }
        /// <summary>
        /// UID of the session the flush loop finalized; later packets with this UID are dropped
        /// until a packet with another UID opens a new capture.
        /// </summary>
        public string? ClosedSessionUid { get; set; }
        /// <summary>
        /// Incremented once for each diagnostic line, so the first line gets 0.
        /// </summary>
        public long DiagnosticSequence { get; set; }
        public Exception? Failure { get; set; }
    }

    private readonly FenraDexClientConfiguration _configuration;
    private readonly IDeviceSettingsStore _settings;
    private readonly IRaceCaptureStore _store;
    private readonly IFenraDexDeviceApi _api;
    private readonly HttpClient _httpClient;
    private readonly BackgroundRaceUploadWorker _uploadWorker;
    /// <summary>
    /// Cancels all three background loops; each player capture's stop token is linked to it.
    /// </summary>
    private readonly CancellationTokenSource _applicationStop = new();
    /// <summary>
    /// Serializes the public operations, each control-loop pass and StopAsync; it is taken only on
    /// public entry and loop iterations, never by the Core helpers.
    /// </summary>
    private readonly SemaphoreSlim _lifecycle = new(1, 1);
    /// <summary>
    /// Guards the fields read by properties and status snapshots; it is held only briefly and never
    /// across an await.
    /// </summary>
    private readonly object _statusGate = new();

    private DeviceRegistration? _registration;
    private PlaySessionDto? _playSession;
    private FenraDex.F1.Generated.PairingChallenge? _challenge;
    private PlayerCapture? _playerCapture;
    private TelemetryStoreCounts _counts = new(0, 0, 0, 0, 0);
    private Task? _controlTask;
    private Task? _uploadTask;
    private Task? _countTask;
    private PlaySessionUploadSummary? _uploadSummary;
    private FenraDexRuntimeState _state;
    /// <summary>
    /// Incremented by the receiver callback outside both locks, so it is written and read only
    /// through Interlocked.
    /// </summary>
    private long _datagramsReceived;
    private DateTimeOffset? _lastPacketAt;
    private DateTimeOffset? _lastServerContactAt;
    /// <summary>
    /// Play session kept after logout while the completion view shows, so the count loop can still
    /// load its upload summary.
    /// </summary>
    private Guid? _recentPlaySessionId;
    private string _message = "Preparing local storage…";
    /// <summary>
    /// Starts at DateTimeOffset's default, so the first EnsureDiskCapacity call always queries the
    /// drive.
    /// </summary>
    private DateTimeOffset _lastDiskCheckAt;
    private bool _diskHasCapacity = true;
    /// <summary>
    /// Set by RequestPairingAsync; while it is true and no player is signed in, the control loop
    /// keeps a fresh challenge.
    /// </summary>
    private bool _pairingRequested;
    private bool _showingCompletion;
    private bool _initialized;
    private bool _stopped;

    /// <summary>
    /// Builds the concrete stores and an HttpClient. Settings are written through a DPAPI
    /// protector, so the saved secret can only be read on Windows.
    /// </summary>
    public FenraDexRuntime(FenraDexClientConfiguration configuration)
    {
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        _settings = new JsonDeviceSettingsStore(configuration.SettingsPath, new DpapiSecretProtector());
        _store = new SqliteRaceCaptureStore(configuration.DatabasePath);
        _httpClient = new HttpClient();
        _api = new FenraDexDeviceApiClient(
            _httpClient,
            new DeviceApiOptions(configuration.ApiBaseAddress, configuration.ApiTimeout));
        _uploadWorker = new BackgroundRaceUploadWorker(
            new RaceCaptureUploader(_store, _api, () => Registration?.Credential));
    }

    /// <summary>
    /// Takes injected collaborators without null checks; the given HttpClient is still disposed by
    /// DisposeAsync.
    /// </summary>
    internal FenraDexRuntime(
        FenraDexClientConfiguration configuration,
        IDeviceSettingsStore settings,
        IRaceCaptureStore store,
        IFenraDexDeviceApi api,
        HttpClient httpClient)
    {
        _configuration = configuration;
        _settings = settings;
        _store = store;
        _api = api;
        _httpClient = httpClient;
        _uploadWorker = new BackgroundRaceUploadWorker(
            new RaceCaptureUploader(_store, _api, () => Registration?.Credential));
    }

    public event EventHandler<FenraDexRuntimeStatus>? StatusChanged;
    public event EventHandler<TelemetryStoreCounts>? CountsChanged;

    public DeviceRegistration? Registration
    {
        get
        {
            lock (_statusGate)
            {
                return _registration;
            }
        }
    }

    public TelemetryStoreCounts Counts
    {
        get
        {
            lock (_statusGate)
            {
                return _counts;
            }
        }
    }

    /// <summary>
    /// True only when no play session is known, no capture is running and no logout is waiting for
    /// acknowledgement; with no registration, the "!= true" test counts as not pending.
    /// </summary>
    public bool CanRestartForUpdate
    {
        get
        {
            lock (_statusGate)
            {
                return _playSession is null
                    && _playerCapture is null
                    && _registration?.LogoutPending != true;
            }
        }
    }

    private FenraDexRuntimeState CurrentState
    {
        get
        {
            lock (_statusGate)
            {
                return _state;
            }
        }
    }

    /// <summary>
    /// Runs once; later calls return without work. Open captures are recovered before the
    /// registration is loaded and before the loops start. The loops wait on _lifecycle, so their
    /// first pass begins only after this call releases it.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (_initialized)
            {
                return;
            }

            await _store.InitializeAsync(cancellationToken).ConfigureAwait(false);
            // Recovery finishes before the upload worker starts, so captures left open by an
            // earlier run are already settled when it looks for work.
            await _store.RecoverOpenCapturesAsync(DateTimeOffset.UtcNow, cancellationToken).ConfigureAwait(false);
            var registration = await _settings.LoadAsync(cancellationToken).ConfigureAwait(false);
            lock (_statusGate)
            {
                _registration = registration;
            }

            _initialized = true;
            // Each loop is wrapped so that a fault becomes an Error status instead of an
            // unobserved task.
            _uploadTask = ObserveBackgroundAsync(_uploadWorker.RunAsync(_applicationStop.Token), "Upload worker");
            _controlTask = ObserveBackgroundAsync(RunControlLoopAsync(_applicationStop.Token), "Device control");
            _countTask = ObserveBackgroundAsync(RunCountLoopAsync(_applicationStop.Token), "Queue status");
            SetStatus(
                registration is null ? FenraDexRuntimeState.Unenrolled : FenraDexRuntimeState.Initializing,
                registration is null
                    ? "Enter the enrollment token generated for this cafe machine."
                    : "Revalidating this machine with FenraDex…");
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// Allowed only when there is no registration or the current state is Revoked. The new
    /// registration is saved to disk before it replaces the in-memory one.
    /// </summary>
    public async Task EnrollAsync(string token, CancellationToken cancellationToken = default)
    {
        await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            EnsureReady();
            if (Registration is not null && CurrentState != FenraDexRuntimeState.Revoked)
            {
                throw new InvalidOperationException("This installation is already enrolled.");
            }

            SetStatus(FenraDexRuntimeState.Initializing, "Registering this Windows installation…");
            var registration = await _api.EnrollAsync(token, cancellationToken).ConfigureAwait(false);
            _lastServerContactAt = DateTimeOffset.UtcNow;
            await _settings.SaveAsync(registration, cancellationToken).ConfigureAwait(false);
            lock (_statusGate)
            {
                _registration = registration;
            }

            // Recordings waiting from before can now be sent with the new credential, so the
            // upload worker is woken.
            _uploadWorker.NotifyWorkAvailable();
            _pairingRequested = false;
            SetStatus(FenraDexRuntimeState.Ready, "This machine is ready for a player.");
        }
        catch (Exception exception)
        {
            // On failure the state falls back to Unenrolled when no registration exists, otherwise
            // Error, and the exception still reaches the caller.
            SetStatus(
                Registration is null ? FenraDexRuntimeState.Unenrolled : FenraDexRuntimeState.Error,
                exception.Message);
            throw;
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// Fails when not enrolled, while a logout is still pending, or when a player is already signed
    /// in. Any previous completion view is cleared before a challenge is requested.
    /// </summary>
    public async Task RequestPairingAsync(CancellationToken cancellationToken = default)
    {
        await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            EnsureReady();
            var registration = Registration ?? throw new InvalidOperationException("This device is not enrolled.");
            if (registration.LogoutPending)
            {
                throw new InvalidOperationException("The previous player is still being logged out.");
            }

            if (_playSession is not null)
            {
                throw new InvalidOperationException("A player is already signed in.");
            }

            _pairingRequested = true;
            _showingCompletion = false;
            _recentPlaySessionId = null;
            _uploadSummary = null;
            // If this call throws, _pairingRequested is already true; with no challenge held, the
            // control loop's no-player branch requests one on its next pass.
            _challenge = await _api.CreatePairingChallengeAsync(registration.Credential, cancellationToken).ConfigureAwait(false);
            _lastServerContactAt = DateTimeOffset.UtcNow;
            SetStatus(FenraDexRuntimeState.Ready, "Scan this code with the signed-in FenraDex web app.");
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// Skips EnsureReady and always ends in Ready with no challenge.
    /// </summary>
    public async Task CancelPairingAsync(CancellationToken cancellationToken = default)
    {
        await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            _pairingRequested = false;
            _challenge = null;
            SetStatus(FenraDexRuntimeState.Ready, "This machine is ready for a player.");
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// Takes only _statusGate, not _lifecycle; the count loop's next pass finds no play session to
    /// summarize and publishes a null summary.
    /// </summary>
    public void DismissCompletion()
    {
        lock (_statusGate)
        {
            _showingCompletion = false;
            _recentPlaySessionId = null;
            _uploadSummary = null;
        }

        PublishStatus();
    }

    /// <summary>
    /// Steps run in order: the capture is closed with the Logout signal, LogoutPending is saved,
    /// then the server is told. Because the flag is on disk first, a failed acknowledgement is
    /// retried at the start of each later control pass.
    /// </summary>
    public async Task LogoutPlayerAsync(CancellationToken cancellationToken = default)
    {
        await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            EnsureReady();
            var registration = Registration ?? throw new InvalidOperationException("This device is not enrolled.");
            // Returns without work when nobody is signed in and no earlier logout is waiting.
            if (_playSession is null && !registration.LogoutPending)
            {
                return;
            }

            var endedPlaySession = _playSession;
            if (endedPlaySession is not null)
            {
                _recentPlaySessionId = endedPlaySession.Id;
                _showingCompletion = true;
            }

            _pairingRequested = false;
            _challenge = null;
            await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Logout).ConfigureAwait(false);
            registration = registration with { LogoutPending = true };
            await SaveRegistrationAsync(registration, cancellationToken).ConfigureAwait(false);
            SetStatus(FenraDexRuntimeState.Paired, "Finishing the player logout…");
            try
            {
                await AcknowledgeLogoutCoreAsync(registration, cancellationToken).ConfigureAwait(false);
            }
            catch (DeviceApiException exception) when (!exception.IsRevoked)
            {
                SetStatus(
                    FenraDexRuntimeState.OfflineUploadPending,
                    "The race is saved on this PC. Logout and upload will finish when the connection returns.");
            }
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// The capture is closed with the Interrupted signal before the loops are cancelled, so the
    /// recording is finished while the store is still in use. A second call returns at once.
    /// </summary>
    public async Task StopAsync()
    {
        await _lifecycle.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_stopped)
            {
                return;
            }

            SetStatus(FenraDexRuntimeState.Stopping, "Saving the active recording locally…");
            await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Interrupted).ConfigureAwait(false);
            _applicationStop.Cancel();
            // These awaits absorb cancellation; the observed tasks already turn other faults into
            // status.
            await AwaitBackgroundAsync(_controlTask).ConfigureAwait(false);
            await AwaitBackgroundAsync(_uploadTask).ConfigureAwait(false);
            await AwaitBackgroundAsync(_countTask).ConfigureAwait(false);
            _stopped = true;
            SetStatus(FenraDexRuntimeState.Stopped, "Stopped. Pending recordings remain on this PC.");
        }
        finally
        {
            _lifecycle.Release();
        }
    }

    /// <summary>
    /// Stops first, so the background tasks are finished before the worker, HttpClient, token
    /// source and semaphore are disposed.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await StopAsync().ConfigureAwait(false);
        _uploadWorker.Dispose();
        _httpClient.Dispose();
        _applicationStop.Dispose();
        _lifecycle.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Each pass runs under _lifecycle and the delay happens outside it. Cancellation while waiting
    /// on the semaphore or the delay ends the loop, and ObserveAsync absorbs it because the
    /// application stop was requested.
    /// </summary>
    private async Task RunControlLoopAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            await _lifecycle.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                var registration = Registration;
                if (registration is not null)
                {
                    await SynchronizeDeviceAsync(registration, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (DeviceApiException exception) when (exception.IsRevoked)
            {
                // A revoked device drops its player, challenge and pairing request; the
                // registration is kept, and EnrollAsync accepts a new token only in the Revoked
                // state.
                await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Interrupted).ConfigureAwait(false);
                _playSession = null;
                _challenge = null;
                _pairingRequested = false;
                SetStatus(FenraDexRuntimeState.Revoked, "This installation was revoked. Enroll it again from Cafe Console.");
            }
            catch (DeviceApiException)
            {
                // An unreachable server keeps the signed-in player and its capture running; only a
                // challenge shown to an unpaired machine is dropped.
                if (_playSession is null)
                {
                    _challenge = null;
                }

                SetStatus(
                    FenraDexRuntimeState.OfflineUploadPending,
                    "FenraDex is unreachable. The current player and recordings remain safely assigned on this PC.");
            }
            catch (Exception exception)
            {
                SetStatus(FenraDexRuntimeState.Error, exception.Message);
            }
            finally
            {
                _lifecycle.Release();
            }

            await Task.Delay(ControlPollInterval, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Handles a waiting logout first, then sends a heartbeat, and acts on its play session: a
    /// requested logout, a known player, or no player.
    /// </summary>
    private async Task SynchronizeDeviceAsync(DeviceRegistration registration, CancellationToken cancellationToken)
    {
        if (registration.LogoutPending)
        {
            await AcknowledgeLogoutCoreAsync(registration, cancellationToken).ConfigureAwait(false);
            // Re-read because the acknowledgement saved a copy with LogoutPending cleared.
            registration = Registration!;
        }

        // Reports the queue depth as pending plus sending captures, and a three-part assembly
        // version, or "0.1.0" when the assembly has none.
        var response = await _api.HeartbeatAsync(
            registration.Credential,
            Counts.Pending + Counts.Sending,
            typeof(FenraDexRuntime).Assembly.GetName().Version?.ToString(3) ?? "0.1.0",
            cancellationToken).ConfigureAwait(false);
        _lastServerContactAt = DateTimeOffset.UtcNow;

        if (response.PlaySession?.LogoutRequestedAt is not null)
        {
            // Logout requested by the server: the capture is closed, LogoutPending is saved, then
            // acknowledged, following the same order as LogoutPlayerAsync.
            await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Logout).ConfigureAwait(false);
            var pendingLogout = registration with { LogoutPending = true };
            await SaveRegistrationAsync(pendingLogout, cancellationToken).ConfigureAwait(false);
            await AcknowledgeLogoutCoreAsync(pendingLogout, cancellationToken).ConfigureAwait(false);
        }
        else if (response.PlaySession is { } player)
        {
            // A new or different player id closes any earlier capture as a logout. _playSession is
            // set before the new capture starts, so if starting throws, the next pass takes the
            // restart branch for the same player.
            if (_playSession?.Id != player.Id)
            {
                await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Logout).ConfigureAwait(false);
                _playSession = player;
                _challenge = null;
                _pairingRequested = false;
                _showingCompletion = false;
                _recentPlaySessionId = null;
                await StartPlayerCaptureCoreAsync(player, cancellationToken).ConfigureAwait(false);
            }
            // A capture that ended, or that a low disk kept from starting, is started again.
            else if (_playerCapture is null || _playerCapture.RunTask.IsCompleted)
            {
                // With no capture held this stop returns at once; otherwise it closes the ended
                // capture as Interrupted before a new one starts.
                await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Interrupted).ConfigureAwait(false);
                await StartPlayerCaptureCoreAsync(player, cancellationToken).ConfigureAwait(false);
            }

            // Capturing only while a session-UID capture is open; a receiver that is running but
            // has no packets yet reports Paired.
            var recording = _playerCapture?.ActiveCapture is not null;
            SetStatus(
                recording ? FenraDexRuntimeState.Capturing : FenraDexRuntimeState.Paired,
                recording ? "Your race is being recorded." : "You're ready to race.");
        }
        else
        {
            // The server reports no player, so any local player's capture is closed as a logout.
            if (_playSession is not null)
            {
                await StopPlayerCaptureCoreAsync(CaptureTerminalSignal.Logout).ConfigureAwait(false);
            }

            _playSession = null;
            // A challenge is requested when pairing was asked for and none is held or it has 20
            // seconds or less left.
            if (_pairingRequested
                && (_challenge is null || _challenge.ExpiresAt - DateTimeOffset.UtcNow <= ChallengeRefreshWindow))
            {
                _challenge = await _api.CreatePairingChallengeAsync(registration.Credential, cancellationToken).ConfigureAwait(false);
            }

            if (!_pairingRequested)
            {
                _challenge = null;
            }

            SetStatus(
                FenraDexRuntimeState.Ready,
                _pairingRequested ? "Scan this code with the signed-in FenraDex web app." : "This machine is ready for a player.");
        }
    }

    /// <summary>
    /// LogoutPending is cleared on disk only after the server accepts the acknowledgement; if the
    /// call throws, the saved flag stays set for the next pass.
    /// </summary>
    private async Task AcknowledgeLogoutCoreAsync(
        DeviceRegistration registration,
        CancellationToken cancellationToken)
    {
        await _api.AcknowledgeLogoutAsync(registration.Credential, cancellationToken).ConfigureAwait(false);
        _lastServerContactAt = DateTimeOffset.UtcNow;
        await SaveRegistrationAsync(registration with { LogoutPending = false }, cancellationToken).ConfigureAwait(false);
        _playSession = null;
        _challenge = null;
        _pairingRequested = false;
        SetStatus(FenraDexRuntimeState.Ready, "Player logged out.");
    }

    /// <summary>
    /// The registration is written to disk first; if the write throws, the in-memory registration
    /// stays unchanged.
    /// </summary>
    private async Task SaveRegistrationAsync(DeviceRegistration registration, CancellationToken cancellationToken)
    {
        await _settings.SaveAsync(registration, cancellationToken).ConfigureAwait(false);
        lock (_statusGate)
        {
            _registration = registration;
        }
    }

    /// <summary>
    /// A low disk throws before _playerCapture is assigned, so no capture is held and the heartbeat
    /// path tries again. Returns once the receiver reports ready; a receiver failure before that
    /// surfaces here as an exception.
    /// </summary>
    private async Task StartPlayerCaptureCoreAsync(
        PlaySessionDto player,
        CancellationToken cancellationToken)
    {
        EnsureDiskCapacity(DateTimeOffset.UtcNow);
        // Linked to the application stop, so StopAsync's cancellation also ends this capture.
        var stopSource = CancellationTokenSource.CreateLinkedTokenSource(_applicationStop.Token);
        var session = new PlayerCapture(player.Id, stopSource);
        _playerCapture = session;
        // The packet count and last-packet time describe only the current capture, so both are
        // reset.
        Interlocked.Exchange(ref _datagramsReceived, 0);
        lock (_statusGate)
        {
            _lastPacketAt = null;
        }

        // The caller's token only limits this wait; it does not stop the capture.
        session.RunTask = RunPlayerCaptureAsync(session);
        await session.ReceiverReady.Task.WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs the loopback receiver and the flush loop for one player. However the receiver ends,
    /// Stop is cancelled so the flush loop ends as well, and the flush loop is awaited before this
    /// task completes.
    /// </summary>
    private async Task RunPlayerCaptureAsync(PlayerCapture session)
    {
        var receiver = new LoopbackUdpReceiver(new LoopbackUdpOptions { Port = _configuration.UdpPort });
        var flushTask = RunPlayerFlushLoopAsync(session);
        try
        {
            await receiver.RunAsync(
                async (datagram, receivedAt, _) =>
                {
                    // The count and time are updated only after the datagram was captured, so a
                    // datagram whose capture throws is not counted.
                    await CaptureDatagramAsync(session, datagram, receivedAt).ConfigureAwait(false);
                    Interlocked.Increment(ref _datagramsReceived);
                    lock (_statusGate)
                    {
                        _lastPacketAt = receivedAt;
                    }
                },
                () =>
                {
                    session.ReceiverReady.TrySetResult();
                },
                session.Stop.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (session.Stop.IsCancellationRequested)
        {
        }
        catch (Exception exception)
        {
            // ReceiverReady is faulted so a start still waiting for readiness receives this
            // exception instead of waiting on.
            session.Failure = exception;
            session.ReceiverReady.TrySetException(exception);
            SetStatus(FenraDexRuntimeState.Error, "Telemetry capture stopped: " + exception.Message);
        }
        finally
        {
            session.Stop.Cancel();
            await AwaitBackgroundAsync(flushTask).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Routes one datagram under Gate. Packets without a readable header or with a zero session UID
    /// go to the diagnostic capture; packets of a finalized session are dropped; a new session UID
    /// closes the current capture and opens another.
    /// </summary>
    private async Task CaptureDatagramAsync(
        PlayerCapture session,
        ReadOnlyMemory<byte> datagram,
        DateTimeOffset receivedAt)
    {
        // Checked before Gate is taken, so a low disk rejects the datagram without blocking the
        // flush loop.
        EnsureDiskCapacity(receivedAt);
        await session.Gate.WaitAsync().ConfigureAwait(false);
        try
        {
            var headerRead = F1PacketHeaderReader.TryRead(datagram.Span, out var header);
            if (!headerRead || header.SessionUid == 0)
            {
                if (session.DiagnosticCapture is null)
                {
                    var diagnosticCapture = new LocalRaceCapture(
                        Guid.NewGuid(),
                        session.PlaySessionId,
                        "0",
                        0,
                        receivedAt);
                    await _store.RegisterLocalCaptureAsync(diagnosticCapture).ConfigureAwait(false);
                    session.DiagnosticCapture = diagnosticCapture;
                    session.DiagnosticBatcher = new TelemetryBatcher(
                        _store,
                        diagnosticCapture.CaptureId,
                        session.PlaySessionId.ToString("D"));
                    session.DiagnosticBatcher.BatchPersisted += _ => _uploadWorker.NotifyWorkAvailable();
                }

                var reason = headerRead
                    ? "A zero-session-UID packet was retained as diagnostic evidence."
                    : "Datagram is shorter than the common 29-byte F1 header.";
                // The raw bytes are copied into the diagnostic line along with the reason and its
                // sequence number.
                var diagnosticLine = TelemetryEventJson.SerializeDiagnosticLine(new DiagnosticTelemetryEvent(
                    session.DiagnosticSequence++,
                    receivedAt,
                    reason,
                    datagram.ToArray()));
                await session.DiagnosticBatcher!.AppendAsync(
                    "0",
                    diagnosticLine,
                    receivedAt).ConfigureAwait(false);
                return;
            }

            // Stray packets of a session the flush loop already finalized are dropped instead of
            // opening a new capture.
            if (session.ClosedSessionUid == header.SessionUidDecimal)
            {
                return;
            }

            // With capture "123" open, a packet for "456" closes "123" as SessionChanged and
            // registers a new capture for "456"; with no capture open, the close returns without
            // work.
            if (session.ActiveCapture?.F1SessionUid != header.SessionUidDecimal)
            {
                await CloseCurrentCaptureAsync(session, receivedAt, CaptureTerminalSignal.SessionChanged).ConfigureAwait(false);
                session.ClosedSessionUid = null;
                var capture = new LocalRaceCapture(
                    Guid.NewGuid(),
                    session.PlaySessionId,
                    header.SessionUidDecimal,
                    header.PacketFormat,
                    receivedAt);
                await _store.RegisterLocalCaptureAsync(capture).ConfigureAwait(false);
                session.ActiveCapture = capture;
                session.Collector = new TelemetryCollector(
                    _store,
                    capture.CaptureId,
                    session.PlaySessionId.ToString("D"));
                session.Collector.BatchPersisted += _ => _uploadWorker.NotifyWorkAvailable();
                SetStatus(FenraDexRuntimeState.Capturing, "Your race is being recorded.");
            }

            // The packet is stored before the end markers are checked, so session-ended and
            // final-classification packets are part of the recording.
            await session.Collector!.CaptureAsync(datagram, receivedAt).ConfigureAwait(false);
            if (F1SessionEventReader.IsSessionEnded(datagram.Span))
            {
                session.TerminalPacketAt = receivedAt;
            }

            if (F1SessionEventReader.IsFinalClassification(datagram.Span))
            {
                session.FinalClassificationPacketAt = receivedAt;
            }
        }
        finally
        {
            session.Gate.Release();
        }
    }

    /// <summary>
    /// Every 100 ms, under Gate, flushes whatever batches are due and finalizes the capture once
    /// ShouldFinalizeCapture agrees.
    /// </summary>
    private async Task RunPlayerFlushLoopAsync(PlayerCapture session)
    {
        using var timer = new PeriodicTimer(TimeSpan.FromMilliseconds(100));
        try
        {
            while (await timer.WaitForNextTickAsync(session.Stop.Token).ConfigureAwait(false))
            {
                await session.Gate.WaitAsync(session.Stop.Token).ConfigureAwait(false);
                try
                {
                    var now = DateTimeOffset.UtcNow;
                    if (session.Collector is not null)
                    {
                        await session.Collector.FlushIfDueAsync(now).ConfigureAwait(false);
                    }

                    if (session.DiagnosticBatcher is not null)
                    {
                        await session.DiagnosticBatcher.FlushIfDueAsync(now).ConfigureAwait(false);
                    }

                    if (ShouldFinalizeCapture(session.TerminalPacketAt, session.FinalClassificationPacketAt, now))
                    {
                        // Read before closing, because closing clears ActiveCapture; the saved UID
                        // then makes CaptureDatagramAsync drop that session's late packets.
                        var endedUid = session.ActiveCapture?.F1SessionUid;
                        await CloseCurrentCaptureAsync(session, now, CaptureTerminalSignal.SessionEnded).ConfigureAwait(false);
                        session.ClosedSessionUid = endedUid;
                    }
                }
                finally
                {
                    session.Gate.Release();
                }
            }
        }
        catch (OperationCanceledException) when (session.Stop.IsCancellationRequested)
        {
        }
        catch (Exception exception)
        {
            // A store error ends the capture run as a receiver failure does, so stopping it never
            // rethrows; the heartbeat path then restarts it.
            session.Failure = exception;
            session.Stop.Cancel();
            SetStatus(FenraDexRuntimeState.Error, "Telemetry capture stopped: " + exception.Message);
        }
    }

    /// <summary>
    /// The run task is awaited first, so no receiver callback or flush tick is active. Both
    /// captures are then closed under Gate with the caller's signal, and the player capture is
    /// released. A null capture makes this a no-op.
    /// </summary>
    private async Task StopPlayerCaptureCoreAsync(CaptureTerminalSignal signal)
    {
        var session = _playerCapture;
        if (session is null)
        {
            return;
        }

        session.Stop.Cancel();
        await AwaitBackgroundAsync(session.RunTask).ConfigureAwait(false);
        await session.Gate.WaitAsync().ConfigureAwait(false);
        try
        {
            await CloseCurrentCaptureAsync(session, DateTimeOffset.UtcNow, signal).ConfigureAwait(false);
            await CloseDiagnosticCaptureAsync(session, DateTimeOffset.UtcNow, signal).ConfigureAwait(false);
        }
        finally
        {
            session.Gate.Release();
        }

        _playerCapture = null;
        session.Stop.Dispose();
        _uploadWorker.NotifyWorkAvailable();
    }

    /// <summary>
    /// Flushes the diagnostic batcher before closing, so buffered lines reach the store before the
    /// capture is marked closed.
    /// </summary>
    private async Task CloseDiagnosticCaptureAsync(
        PlayerCapture session,
        DateTimeOffset endedAt,
        CaptureTerminalSignal signal)
    {
        if (session.DiagnosticCapture is null || session.DiagnosticBatcher is null)
        {
            return;
        }

        await session.DiagnosticBatcher.FlushAsync().ConfigureAwait(false);
        await _store.CloseCaptureAsync(
            session.DiagnosticCapture.CaptureId,
            endedAt,
            signal).ConfigureAwait(false);
        session.DiagnosticCapture = null;
        session.DiagnosticBatcher = null;
        _uploadWorker.NotifyWorkAvailable();
    }

    /// <summary>
    /// Flushes buffered telemetry before closing the capture, then clears the capture, collector
    /// and end markers so the next session starts clean.
    /// </summary>
    private async Task CloseCurrentCaptureAsync(
        PlayerCapture session,
        DateTimeOffset endedAt,
        CaptureTerminalSignal signal)
    {
        if (session.ActiveCapture is null || session.Collector is null)
        {
            return;
        }

        await session.Collector.FlushAsync().ConfigureAwait(false);
        await _store.CloseCaptureAsync(session.ActiveCapture.CaptureId, endedAt, signal).ConfigureAwait(false);
        session.ActiveCapture = null;
        session.Collector = null;
        session.TerminalPacketAt = null;
        session.FinalClassificationPacketAt = null;
        _uploadWorker.NotifyWorkAvailable();
    }

    /// <summary>
    /// A final-classification packet wins: with one at t+30s, the result is false at t+35s and true
    /// at t+40s. With only a session-ended packet at t, it is false at t+4min and true at t+5min.
    /// With neither, it is false.
    /// </summary>
    internal static bool ShouldFinalizeCapture(
        DateTimeOffset? sessionEndedAt,
        DateTimeOffset? finalClassificationAt,
        DateTimeOffset now)
    {
        if (finalClassificationAt is { } reportedAt)
        {
            return now - reportedAt >= FinalHistoryWaitWindow;
        }

        return sessionEndedAt is { } endedAt
            && now - endedAt >= FinalClassificationWaitWindow;
    }

    /// <summary>
    /// Once a second, reads the store counts and the upload summary for the current player, or for
    /// the recent player while the completion view shows, then raises CountsChanged and a status
    /// update from this background task.
    /// </summary>
    private async Task RunCountLoopAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            var counts = await _store.GetCountsAsync(cancellationToken).ConfigureAwait(false);
            lock (_statusGate)
            {
                _counts = counts;
            }

            Guid? recentPlaySessionId;
            lock (_statusGate)
            {
                recentPlaySessionId = _playSession?.Id ?? (_showingCompletion ? _recentPlaySessionId : null);
            }

            PlaySessionUploadSummary? summary = recentPlaySessionId is { } recent
                ? await _store.GetPlaySessionUploadSummaryAsync(recent, cancellationToken).ConfigureAwait(false)
                : null;
            lock (_statusGate)
            {
                _uploadSummary = summary;
            }

            CountsChanged?.Invoke(this, counts);
            PublishStatus();
            await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Queries the drive at most once every 5 seconds and reuses the result in between. A check at
    /// t finding 800 MiB free throws; a packet at t+2s throws without querying; the first call from
    /// t+5s onward queries again.
    /// </summary>
    private void EnsureDiskCapacity(DateTimeOffset now)
    {
        if (now - _lastDiskCheckAt < TimeSpan.FromSeconds(5))
        {
            if (!_diskHasCapacity)
            {
                throw new IOException("Telemetry capture is paused because less than 1 GiB of disk space is available.");
            }

            return;
        }

        _lastDiskCheckAt = now;
        // Free space is measured on the drive root of the data directory and compared with 1 GiB.
        var root = Path.GetPathRoot(_configuration.DataDirectory)
            ?? throw new IOException("The telemetry data drive cannot be resolved.");
        _diskHasCapacity = new DriveInfo(root).AvailableFreeSpace >= MinimumFreeBytes;
        if (!_diskHasCapacity)
        {
            throw new IOException("Telemetry capture is paused because less than 1 GiB of disk space is available.");
        }
    }

    private void SetStatus(FenraDexRuntimeState state, string message)
    {
        lock (_statusGate)
        {
            _state = state;
            _message = message;
        }

        PublishStatus();
    }

    /// <summary>
    /// The snapshot is built under _statusGate and the event is raised after the lock is released,
    /// so handlers run without holding it.
    /// </summary>
    private void PublishStatus()
    {
        FenraDexRuntimeStatus status;
        lock (_statusGate)
        {
            status = new FenraDexRuntimeStatus(
                _state,
                _message,
                _registration?.MachineLabel,
                _registration?.MachineId,
                _registration?.DeviceId,
                _playSession?.PlayerName,
                _playSession?.Id,
                _playerCapture?.ActiveCapture?.CaptureId,
                _challenge?.PairingUrl,
                _challenge?.ExpiresAt,
                _pairingRequested,
                _registration?.LogoutPending ?? false,
                _showingCompletion,
                _uploadSummary,
                _lastServerContactAt,
                Interlocked.Read(ref _datagramsReceived),
                _lastPacketAt,
                _configuration.UdpPort);
        }

        StatusChanged?.Invoke(this, status);
    }

    private Task ObserveBackgroundAsync(Task task, string name) => ObserveAsync(task, name);

    /// <summary>
    /// Cancellation after the application stop ends quietly; any other fault sets Error with the
    /// loop's name, and the task itself completes without an exception.
    /// </summary>
    private async Task ObserveAsync(Task task, string name)
    {
        try
        {
            await task.ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (_applicationStop.IsCancellationRequested)
        {
        }
        catch (Exception exception)
        {
            SetStatus(FenraDexRuntimeState.Error, name + " stopped: " + exception.Message);
        }
    }

    /// <summary>
    /// Absorbs only cancellation, so other exceptions still reach the caller; a null task returns
    /// at once.
    /// </summary>
    private static async Task AwaitBackgroundAsync(Task? task)
    {
        if (task is null)
        {
            return;
        }

        try
        {
            await task.ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Rejects operations before InitializeAsync has completed and after StopAsync has finished.
    /// </summary>
    private void EnsureReady()
    {
        if (!_initialized)
        {
            throw new InvalidOperationException("The client is still initializing.");
        }

        if (_stopped)
        {
            throw new InvalidOperationException("The client has stopped.");
        }
    }
}
