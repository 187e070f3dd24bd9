/*
 * Groups newline-terminated JSON telemetry lines into batches bounded by size and time, and hands
 * each sealed batch to the store. AppendAsync, FlushIfDueAsync and FlushAsync all take one shared
 * gate, so the body, session key, start time and batch sequence change under only one caller at a
 * time. A batch is sealed when the session key changes, when the next line would overflow the
 * maximum, when the body reaches the target size, or on a flush. Sealing enqueues first, resets
 * state only after the store returns, then notifies subscribers.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Storage;

namespace Cafe.F1.Infrastructure.Collection;

/// <summary>
/// Preserves socket order and never creates a batch whose exact NDJSON body
/// exceeds the 2 MiB request limit.
/// </summary>
public sealed class TelemetryBatcher
{
    private readonly ITelemetryStore _store;
    private readonly Guid _captureId;
    private readonly string _playSessionId;
    /// <summary>
    /// Single-slot and not reentrant, so code that already holds it must not wait on it again
    /// through a public method of this class.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);
    /// <summary>
    /// Bytes of the open batch; a length of zero means no batch is open, which StartBatchIfEmpty
    /// and every seal check rely on.
    /// </summary>
    private readonly MemoryStream _body = new();
    private string? _sessionUid;
    private DateTimeOffset _startedAt;
    private Guid _batchId;
    /// <summary>
    /// Starts at zero and rises by one per batch the store accepted, so a failed enqueue reuses the
    /// same number on the next attempt.
    /// </summary>
    private long _nextBatchSequence;

    public TelemetryBatcher(ITelemetryStore store, Guid captureId, string playSessionId)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
        if (captureId == Guid.Empty)
        {
            throw new ArgumentException("Capture ID cannot be empty.", nameof(captureId));
        }

        ArgumentException.ThrowIfNullOrWhiteSpace(playSessionId);
        _captureId = captureId;
        _playSessionId = playSessionId;
    }

    public event Action<TelemetryBatch>? BatchPersisted;

    public async Task AppendAsync(
        string sessionUid,
        ReadOnlyMemory<byte> ndjsonLine,
        DateTimeOffset receivedAt,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(sessionUid);
        // Only the final byte is checked for the newline terminator.
        if (ndjsonLine.IsEmpty || ndjsonLine.Span[^1] != (byte)'\n')
        {
            throw new ArgumentException(
                "A telemetry event must be one newline-terminated JSON line.",
                nameof(ndjsonLine));
        }

        // A line larger than the maximum could not fit even an empty batch, so it is refused
        // before the gate is taken.
        if (ndjsonLine.Length > TelemetryBatchLimits.MaximumBodyBytes)
        {
            throw new ArgumentException(
                "A single telemetry event exceeds the 2 MiB request limit.",
                nameof(ndjsonLine));
        }

        await _gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // A batch carries one session key, compared ordinally, so a line from another session
            // seals the open batch first.
            if (_body.Length > 0 &&
                !string.Equals(_sessionUid, sessionUid, StringComparison.Ordinal))
            {
                await PersistCurrentAsync(cancellationToken).ConfigureAwait(false);
            }

            // For example, with a 1,000-byte maximum, a 700-byte body and a 400-byte line total
            // 1,100, so the 700 bytes are sealed and the line opens a new batch.
            if (_body.Length > 0 &&
                _body.Length + ndjsonLine.Length > TelemetryBatchLimits.MaximumBodyBytes)
            {
                await PersistCurrentAsync(cancellationToken).ConfigureAwait(false);
            }

            StartBatchIfEmpty(sessionUid, receivedAt);
            // Last guard on the limit; it can only trip if the seal above left bytes in the body.
            if (_body.Length + ndjsonLine.Length >
                TelemetryBatchLimits.MaximumBodyBytes)
            {
                throw new InvalidOperationException(
                    "Appending the telemetry event would exceed the 2 MiB request limit.");
            }

            await _body.WriteAsync(ndjsonLine, cancellationToken).ConfigureAwait(false);
            // Reaching the target size seals at once instead of waiting for the flush interval.
            if (_body.Length >= TelemetryBatchLimits.TargetBodyBytes)
            {
                await PersistCurrentAsync(cancellationToken).ConfigureAwait(false);
            }
        }
        finally
        {
            _gate.Release();
        }
    }

    public async Task FlushIfDueAsync(
        DateTimeOffset now,
        CancellationToken cancellationToken = default)
    {
        await _gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // A start time later than now never counts as due, so such a batch waits for a later
            // time or for FlushAsync.
            if (_body.Length > 0 &&
                now >= _startedAt &&
                now - _startedAt >= TelemetryBatchLimits.FlushInterval)
            {
                await PersistCurrentAsync(cancellationToken).ConfigureAwait(false);
            }
        }
        finally
        {
            _gate.Release();
        }
    }

    public async Task FlushAsync(CancellationToken cancellationToken = default)
    {
        await _gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (_body.Length > 0)
            {
                await PersistCurrentAsync(cancellationToken).ConfigureAwait(false);
            }
        }
        finally
        {
            _gate.Release();
        }
    }

    private void StartBatchIfEmpty(string sessionUid, DateTimeOffset receivedAt)
    {
        if (_body.Length != 0)
        {
            return;
        }

        _sessionUid = sessionUid;
        _startedAt = receivedAt;
        _batchId = Guid.NewGuid();
    }

    private async Task PersistCurrentAsync(CancellationToken cancellationToken)
    {
        if (_body.Length == 0 || _sessionUid is null)
        {
            return;
        }

        var batch = new TelemetryBatch(
            _captureId,
            _batchId,
            _nextBatchSequence,
            _playSessionId,
            _sessionUid,
            _body.ToArray(),
            _startedAt);
        // If the store throws, the body, session key, batch ID and sequence stay unchanged, so the
        // next seal resends that batch identity with any lines added since.
        await _store.EnqueueBatchAsync(batch, cancellationToken).ConfigureAwait(false);

        // checked throws on overflow instead of wrapping to a negative sequence.
        _nextBatchSequence = checked(_nextBatchSequence + 1);
        _body.SetLength(0);
        _sessionUid = null;
        NotifyBatchPersisted(batch);
    }

    private void NotifyBatchPersisted(TelemetryBatch batch)
    {
        var handler = BatchPersisted;
        if (handler is null)
        {
            return;
        }

        // Each subscriber is called separately so one that throws does not stop the rest; all run
        // while the gate is still held.
        foreach (Action<TelemetryBatch> subscriber in handler.GetInvocationList().Cast<Action<TelemetryBatch>>())
        {
            try { subscriber(batch); }
            catch
            {
                // Notification must not revoke an already committed spool row.
            }
        }
    }
}
