using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Remote;
using Cafe.F1.Infrastructure.Storage;

namespace Cafe.F1.Infrastructure.Upload;

public sealed partial class RaceCaptureUploader
{
    private readonly IRaceCaptureStore _store;
    private readonly IFenraDexDeviceApi _api;
    private readonly Func<string> _credentialProvider;
    private readonly IRetryDelayStrategy _retryDelay;
    private readonly TimeProvider _timeProvider;

    public RaceCaptureUploader(
        IRaceCaptureStore store,
        IFenraDexDeviceApi api,
        Func<string> credentialProvider,
        IRetryDelayStrategy? retryDelay = null,
        TimeProvider? timeProvider = null)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
        _api = api ?? throw new ArgumentNullException(nameof(api));
        _credentialProvider = credentialProvider ?? throw new ArgumentNullException(nameof(credentialProvider));
        _retryDelay = retryDelay ?? new ExponentialJitterRetryDelayStrategy();
        _timeProvider = timeProvider ?? TimeProvider.System;
    }

    /// <summary>
    /// One cycle runs three phases in order: registrations, then chunks, then completions, so a
    /// capture registered here can have its chunks and completion picked up later in the same cycle
    /// if the store reports them ready.
    /// </summary>
    public async Task<RaceUploadCycleResult> RunOnceAsync(CancellationToken cancellationToken = default)
    {
        // All successes and retry deadlines in this cycle are stamped with this single timestamp,
        // not the time each call finished.
        var now = _timeProvider.GetUtcNow();
        // The credential is read once per cycle and shared by every request in it.
        var credential = _credentialProvider();

        var registrations = await _store.GetPendingRegistrationsAsync(UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var registration in registrations)
        {
            try
            {
                var response = await _api.RegisterCaptureAsync(
                        registration.CaptureId,
                        registration.Manifest.ApiPayload,
                        credential,
                        cancellationToken)
                    .ConfigureAwait(false);
                await _store.MarkRegisteredAsync(
                        registration.CaptureId,
                        response.TotalSequences,
                        now,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (DeviceApiException exception)
            {
                // A revoked credential is recorded as such and retried on the fixed slow interval
                // from RetryDelay.
                var revoked = exception.IsRevoked;
                // AttemptCount counts earlier failures, so the failure being recorded now is
                // attempt AttemptCount + 1.
                var delay = RetryDelay(registration.AttemptCount + 1, exception);
                await _store.RecordUploadFailureAsync(
                        UploadArtifactKind.Registration,
                        registration.CaptureId,
                        exception.StatusCode,
                        string.IsNullOrWhiteSpace(exception.ErrorCode)
                            ? exception.ReasonPhrase
                            : exception.ErrorCode,
                        revoked,
                        now.Add(delay),
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // Caps concurrent chunk submissions; when the list reaches 32 the loop waits for the whole
        // batch before adding more.
        const int maxInFlightChunks = 32;
        var inFlightChunks = new List<Task<RaceApiChunkOutcome>>(maxInFlightChunks);

        // Drains only when the oldest task has finished or awaitRemaining is set, then awaits the
        // whole list, so results are recorded in submission order. Returns the number of tasks
        // drained, or 0 when nothing was drained.
        async Task<int> DrainAsync(bool awaitRemaining)
        {
            if (inFlightChunks.Count == 0 || (!awaitRemaining && !inFlightChunks[0].IsCompleted))
            {
                return 0;
            }

            await Task.WhenAll(inFlightChunks).ConfigureAwait(false);
            foreach (var task in inFlightChunks)
            {
                // Every task has completed after WhenAll, and UploadChunkAsync converts
                // DeviceApiException into an outcome, so Result does not block here.
                var outcome = task.Result;
                var chunk = outcome.Chunk;
                if (outcome.Success)
                {
                    var response = outcome.Response!;
                    await _store.MarkUploadedAsync(
                            chunk.CaptureId,
                            chunk.SequenceNumber,
                            response.TotalSequences,
                            response.CaptureComplete,
                            UploadBatchSize,
                            now,
                            cancellationToken)
                        .ConfigureAwait(false);
                    continue;
                }

                var exception = outcome.Failure!;
                var delay = RetryDelay(chunk.AttemptCount + 1, exception);
                await _store.RecordUploadFailureAsync(
                        UploadArtifactKind.Telemetry,
                        chunk.CaptureId,
                        exception.StatusCode,
                        string.IsNullOrWhiteSpace(exception.ErrorCode)
                            ? exception.ReasonPhrase
                            : exception.ErrorCode,
                        exception.IsRevoked,
                        now.Add(delay),
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            // Clearing only after every outcome is recorded keeps a failed store write from
            // dropping the rest of the batch silently.
            var drained = inFlightChunks.Count;
            inFlightChunks.Clear();
            return drained;
        }

        // Both a frame budget (batch size times frames per payload) and a chunk count bound this
        // fetch.
        var chunks = await _store.GetReadyChunksAsync(UploadBatchSize * RaceCaptureStore.MaxChunkFramesPerPayload, UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var chunk in chunks)
        {
            inFlightChunks.Add(UploadChunkAsync(chunk, credential, cancellationToken));
            if (inFlightChunks.Count == maxInFlightChunks)
            {
                await DrainAsync(awaitRemaining: true).ConfigureAwait(false);
            }
            else
            {
                await DrainAsync(awaitRemaining: false).ConfigureAwait(false);
            }
        }

        // Outstanding chunks are recorded before completions are fetched, so a completion is only
        // considered after its last chunk's state is stored.
        await DrainAsync(awaitRemaining: true).ConfigureAwait(false);

        var completions = await _store.GetReadyCompletionsAsync(UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var completion in completions)
        {
            try
            {
                var response = await _api.CompleteCaptureAsync(
                        completion.CaptureId,
                        completion.Manifest.ApiPayload,
                        credential,
                        cancellationToken)
                    .ConfigureAwait(false);
                await _store.MarkUploadedAsync(
                        completion.CaptureId,
                        response.TotalSequences,
                        response.CaptureComplete,
                        UploadBatchSize,
                        now,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (DeviceApiException exception)
            {
                var delay = RetryDelay(completion.AttemptCount + 1, exception);
                await _store.RecordUploadFailureAsync(
                        UploadArtifactKind.Completion,
                        completion.CaptureId,
                        exception.StatusCode,
                        string.IsNullOrWhiteSpace(exception.ErrorCode)
                            ? exception.ReasonPhrase
                            : exception.ErrorCode,
                        exception.IsRevoked,
                        now.Add(delay),
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        return new RaceUploadCycleResult(registrations.Count, chunks.Count, completions.Count);

        // Wraps API failures as outcomes so one failed chunk does not fault Task.WhenAll and hide
        // the other results.
        async Task<RaceApiChunkOutcome> UploadChunkAsync(
            PreparedTelemetryChunk chunk,
            string uploadCredential,
            CancellationToken ct)
        {
            try
            {
                var response = await _api.SubmitChunkAsync(
                        chunk.CaptureId,
                        chunk.ApiPayload,
                        uploadCredential,
                        ct)
                    .ConfigureAwait(false);
                return new RaceApiChunkOutcome(chunk, response);
            }
            catch (DeviceApiException exception)
            {
                return new RaceApiChunkOutcome(chunk, exception);
            }
        }
    }

    private TimeSpan RetryDelay(int attemptCount, DeviceApiException exception)
    {
        // A revoked credential is polled at a slow, fixed interval.
        return exception.IsRevoked
            ? TimeSpan.FromMinutes(5)
            : _retryDelay.GetDelay(attemptCount);
    }
}

public sealed class BackgroundRaceUploadWorker : IDisposable
{
    private readonly RaceCaptureUploader _uploader;
    /// <summary>
    /// Max count 1 merges many wake signals into one pending cycle.
    /// </summary>
    private readonly SemaphoreSlim _wake = new(0, 1);

    public BackgroundRaceUploadWorker(RaceCaptureUploader uploader)
    {
        _uploader = uploader ?? throw new ArgumentNullException(nameof(uploader));
    }

    public void NotifyWorkAvailable()
    {
        try
        {
            _wake.Release();
        }
        catch (SemaphoreFullException)
        {
            // A drain request is already pending; its next cycle will observe
            // and upload the newly committed durable capture state.
        }
    }

    public async Task RunAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            // Work runs before the first wait, so a cycle starts as soon as the worker begins.
            await _uploader.RunOnceAsync(cancellationToken).ConfigureAwait(false);

            // A linked source per cycle lets the losing wait be cancelled without cancelling the
            // caller's token.
            using var cycle = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var delay = Task.Delay(TimeSpan.FromSeconds(1), cycle.Token);
            var wake = _wake.WaitAsync(cycle.Token);
            var completed = await Task.WhenAny(delay, wake).ConfigureAwait(false);
            // Cancelling the loser here stops a pending WaitAsync from later consuming a wake
            // signal meant for the next cycle.
            cycle.Cancel();

            try
            {
                // Awaiting the winner surfaces cancellation of the outer token as
                // OperationCanceledException, which ends RunAsync.
                await completed.ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                // The non-selected observer is cancelled after a wake or
                // poll wins; loop to the normal cancellation check.
            }
        }
    }

    public void Dispose()
    {
        _wake.Dispose();
        GC.SuppressFinalize(this);
    }
}
