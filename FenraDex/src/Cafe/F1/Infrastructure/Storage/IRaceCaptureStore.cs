/*
 * Adds to the telemetry store three claim-and-mark work queues: capture registrations, prepared
 * chunks and capture completions. Each Claim method takes the current time and a maximum item
 * count and returns a list. A Mark method then records success, or a retry with the next attempt
 * time and an error text; chunks can also be marked rejected with an error alone, with no next
 * attempt time. Other members close or recover captures with an end time, prepare chunks at a
 * given time, summarize uploads per play session and remove delivered payloads.
 */
using Cafe.F1.Core.Telemetry;

namespace Cafe.F1.Infrastructure.Storage;

/// <summary>
/// Coordinator-facing persistence surface. It extends the hardened ingest
/// contract without weakening its packet-order or retention guarantees.
/// </summary>
public interface IRaceCaptureStore : ITelemetryStore
{
    Task<PlaySessionUploadSummary> GetPlaySessionUploadSummaryAsync(
        Guid playSessionId,
        CancellationToken cancellationToken = default);

    Task RegisterLocalCaptureAsync(
        LocalRaceCapture capture,
        CancellationToken cancellationToken = default);

    Task CloseCaptureAsync(
        Guid captureId,
        DateTimeOffset endedAt,
        CaptureTerminalSignal signal,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes only the end time to apply, with no capture ID, unlike CloseCaptureAsync.
    /// </summary>
    Task RecoverOpenCapturesAsync(
        DateTimeOffset endedAt,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns nothing; the chunks it prepares are obtained afterwards through ClaimChunksAsync.
    /// </summary>
    Task PrepareChunksAsync(
        DateTimeOffset now,
        CancellationToken cancellationToken = default);

    Task<IReadOnlyList<PendingCaptureRegistration>> ClaimCaptureRegistrationsAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default);

    Task MarkCaptureRegisteredAsync(
        Guid captureId,
        CancellationToken cancellationToken = default);

    Task MarkCaptureRegistrationRetryAsync(
        Guid captureId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default);

    Task<IReadOnlyList<PreparedTelemetryChunk>> ClaimChunksAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default);

    Task MarkChunkDeliveredAsync(
        Guid chunkId,
        DateTimeOffset deliveredAt,
        CancellationToken cancellationToken = default);

    Task MarkChunkRetryAsync(
        Guid chunkId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default);

    Task MarkChunkRejectedAsync(
        Guid chunkId,
        string error,
        CancellationToken cancellationToken = default);

    Task<IReadOnlyList<PendingCaptureCompletion>> ClaimCaptureCompletionsAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default);

    Task MarkCaptureCompletedAsync(
        Guid captureId,
        DateTimeOffset completedAt,
        CancellationToken cancellationToken = default);

    Task MarkCaptureCompletionRetryAsync(
        Guid captureId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes a cutoff time and returns an integer count.
    /// </summary>
    Task<int> CleanupDeliveredPayloadsAsync(
        DateTimeOffset cutoff,
        CancellationToken cancellationToken = default);
}
