/*
 * Runs one upload cycle of captured race telemetry against the device API, in stages that share
 * one timestamp and one credential: claimed capture registrations are sent, prepared chunks are
 * uploaded with up to 32 requests in flight, claimed capture completions are sent, and old
 * delivered payloads are purged. Each API failure is written back to the store with a next-attempt
 * time, or for some chunk errors a permanent rejection, and the outcome counts are returned.
 * BackgroundRaceUploadWorker repeats cycles, waiting about a second between them unless woken
 * early.
 */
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

    public async Task<RaceUploadCycleResult> RunOnceAsync(CancellationToken cancellationToken = default)
    {
        // Claims, delivered times and every next-attempt time use this one timestamp, not the
        // moment each call finishes.
        var now = _timeProvider.GetUtcNow();
        // Read once per cycle, so a changed credential takes effect on the next cycle.
        var credential = _credentialProvider();
        int registered = 0, delivered = 0, completed = 0, retried = 0, rejected = 0;

        // Only DeviceApiException is caught in these loops; any other exception ends the cycle and
        // reaches the caller.
        var registrations = await _store.ClaimCaptureRegistrationsAsync(now, UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var registration in registrations)
        {
            try
            {
                await _api.RegisterCaptureAsync(
                        credential,
                        registration.Capture,
                        cancellationToken)
                    .ConfigureAwait(false);
                await _store.MarkCaptureRegisteredAsync(
                        registration.Capture.CaptureId,
                        cancellationToken)
                    .ConfigureAwait(false);
                registered++;
            }
            catch (DeviceApiException exception)
            {
                // A revoked credential is retried on the fixed slow interval from RetryDelay. The
                // claim already counted this attempt, so AttemptCount is passed as it comes.
                var delay = RetryDelay(registration.AttemptCount, exception);
                await _store.MarkCaptureRegistrationRetryAsync(
                        registration.Capture.CaptureId,
                        now.Add(delay),
                        ErrorText(exception),
                        cancellationToken)
                    .ConfigureAwait(false);
                retried++;
            }
        }

        const int maxInFlightChunks = 32;
        var inFlightChunks = new List<Task<RaceApiChunkOutcome>>(maxInFlightChunks);

        // Without awaitRemaining it returns 0 at once while the oldest upload is still running;
        // once that one has finished, it waits for all in flight, records each outcome in start
        // order, and returns how many it settled.
        async Task<int> DrainAsync(bool awaitRemaining)
        {
            if (inFlightChunks.Count == 0 || (!awaitRemaining && !inFlightChunks[0].IsCompleted))
            {
                return 0;
            }

            await Task.WhenAll(inFlightChunks).ConfigureAwait(false);
            foreach (var task in inFlightChunks)
            {
                var outcome = task.Result;
                var chunk = outcome.Chunk;
                if (outcome.Success)
                {
                    await _store.MarkChunkDeliveredAsync(chunk.ChunkId, now, cancellationToken)
                        .ConfigureAwait(false);
                    delivered++;
                    continue;
                }

                var exception = outcome.Failure!;
                // A client error other than a revoked credential, a timeout (408) or throttling
                // (429) will not succeed on a resend, so the chunk is rejected for good.
                if (exception.StatusCode is >= 400 and < 500 and not 408 and not 429 && !exception.IsRevoked)
                {
                    await _store.MarkChunkRejectedAsync(chunk.ChunkId, ErrorText(exception), cancellationToken)
                        .ConfigureAwait(false);
                    rejected++;
                    continue;
                }

                // Every other failure, including server errors and revoked credentials, is
                // scheduled for another attempt.
                var delay = RetryDelay(chunk.AttemptCount, exception);
                await _store.MarkChunkRetryAsync(
                        chunk.ChunkId,
                        now.Add(delay),
                        ErrorText(exception),
                        cancellationToken)
                    .ConfigureAwait(false);
                retried++;
            }

            var drained = inFlightChunks.Count;
            inFlightChunks.Clear();
            return drained;
        }

        // Fragments are assembled into chunks before the claim, so this cycle can send them.
        await _store.PrepareChunksAsync(now, cancellationToken).ConfigureAwait(false);
        var chunks = await _store.ClaimChunksAsync(now, UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var chunk in chunks)
        {
            // Each upload starts at once; at 32 in flight the loop blocks until the whole batch
            // settles, and below that it settles the batch only if its oldest upload is already
            // done.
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

        // Every chunk outcome from this cycle reaches the store before completions are claimed.
        await DrainAsync(awaitRemaining: true).ConfigureAwait(false);

        var completions = await _store.ClaimCaptureCompletionsAsync(now, UploadBatchSize, cancellationToken)
            .ConfigureAwait(false);
        foreach (var completion in completions)
        {
            try
            {
                await _api.CompleteCaptureAsync(
                        credential,
                        completion,
                        cancellationToken)
                    .ConfigureAwait(false);
                await _store.MarkCaptureCompletedAsync(
                        completion.Capture.CaptureId,
                        now,
                        cancellationToken)
                    .ConfigureAwait(false);
                completed++;
            }
            catch (DeviceApiException exception)
            {
                // Completions use the same retry rule as registrations, with no permanent
                // rejection.
                var delay = RetryDelay(completion.AttemptCount, exception);
                await _store.MarkCaptureCompletionRetryAsync(
                        completion.Capture.CaptureId,
                        now.Add(delay),
                        ErrorText(exception),
                        cancellationToken)
                    .ConfigureAwait(false);
                retried++;
            }
        }

        // Payloads of chunks delivered longer ago than the retention are purged.
        await _store.CleanupDeliveredPayloadsAsync(
                now - TelemetryChunkLimits.DeliveredPayloadRetention,
                cancellationToken)
            .ConfigureAwait(false);
        return new RaceUploadCycleResult(registered, delivered, completed, retried, rejected);

        // Turns an API failure into an outcome value rather than a faulted task, so Task.WhenAll
        // in DrainAsync throws only for other exceptions.
        async Task<RaceApiChunkOutcome> UploadChunkAsync(
            PreparedTelemetryChunk chunk,
            string uploadCredential,
            CancellationToken ct)
        {
            try
            {
                await _api.UploadChunkAsync(
                        uploadCredential,
                        chunk,
                        ct)
                    .ConfigureAwait(false);
                return new RaceApiChunkOutcome(chunk);
            }
            catch (DeviceApiException exception)
            {
                return new RaceApiChunkOutcome(chunk, exception);
            }
        }
    }

    /// <summary>
    /// Prefers the API error code, then the HTTP reason phrase, then the exception message.
    /// </summary>
    private static string ErrorText(DeviceApiException exception) =>
        string.IsNullOrWhiteSpace(exception.ErrorCode)
            ? exception.ReasonPhrase ?? exception.Message
            : exception.ErrorCode;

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
    /// At most one permit, so any number of notifications between cycles collapse into one early
    /// wake-up.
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
            // An exception from a cycle, including cancellation, ends the loop and reaches the
            // caller.
            await _uploader.RunOnceAsync(cancellationToken).ConfigureAwait(false);

            // Delay and wake-up race on a linked token; cancelling it after the first finishes
            // stops the other, so an unused wait does not later take a permit.
            using var cycle = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var delay = Task.Delay(TimeSpan.FromSeconds(1), cycle.Token);
            var wake = _wake.WaitAsync(cycle.Token);
            var completed = await Task.WhenAny(delay, wake).ConfigureAwait(false);
            cycle.Cancel();

            try
            {
                // If the caller's token was cancelled, the winner is cancelled too, and awaiting
                // it ends RunAsync with OperationCanceledException.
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
