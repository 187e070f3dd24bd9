using Cafe.F1.Core.Telemetry;

namespace Cafe.F1.Infrastructure.Storage;

public enum StoreInsertResult
{
    /// <summary>
    /// AlreadyPresent reports a batch already stored, letting a repeated enqueue succeed without
    /// duplicating it.
    /// </summary>
    Inserted,
    AlreadyPresent
}

public interface ITelemetryStore
{
    Task InitializeAsync(CancellationToken cancellationToken = default);

    Task<StoreInsertResult> EnqueueBatchAsync(
        TelemetryBatch batch,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Preserves a too-short datagram as a rejected envelope for later diagnosis.
    /// It remains outside the ordered ingest path and is not parsed with lengths
    /// derived from the truncated bytes.
    /// </summary>
    Task PreserveRejectedDatagramAsync(
        RejectedDatagram datagram,
        CancellationToken cancellationToken = default);

    Task<TelemetryStoreCounts> GetCountsAsync(
        CancellationToken cancellationToken = default);
}
