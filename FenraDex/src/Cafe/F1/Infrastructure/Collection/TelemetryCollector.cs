/*
 * Turns raw datagrams into sequenced telemetry and routes them to storage. CaptureAsync gives each
 * datagram the next capture-wide sequence number under its own gate. A datagram whose common
 * header cannot be read is saved whole as a rejected datagram. Otherwise its sequence, receive
 * time, header and payload become one NDJSON line that the batcher groups by session key. Flushing
 * and batch notifications pass straight to the batcher, and RunFlushLoopAsync drives the
 * time-based flush from the time provider.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Storage;

namespace Cafe.F1.Infrastructure.Collection;

public enum DatagramCaptureStatus
{
    Batched,

    /// <summary>
    /// Too short for the common header, but the original datagram was spooled
    /// for later diagnosis instead of being dropped.
    /// </summary>
    PreservedWithoutHeader
}

public sealed class TelemetryCollector
{
    private readonly ITelemetryStore _store;
    private readonly TelemetryBatcher _batcher;
    private readonly Guid _captureId;
    private readonly TimeProvider _timeProvider;
    private readonly SemaphoreSlim _captureGate = new(1, 1);
    /// <summary>
    /// Next sequence to hand out, starting at zero and shared by batched and rejected datagrams.
    /// </summary>
    private long _nextSequence;

    public TelemetryCollector(
        ITelemetryStore store,
        Guid captureId,
        string playSessionId,
        TimeProvider? timeProvider = null)
    {
        _store = store ?? throw new ArgumentNullException(nameof(store));
        // Not checked here; the batcher's constructor below throws for an empty capture ID or a
        // blank play session ID.
        _captureId = captureId;
        _timeProvider = timeProvider ?? TimeProvider.System;
        _batcher = new TelemetryBatcher(store, captureId, playSessionId);
    }

    /// <summary>
    /// Handlers attach directly to the batcher's event, so they run while the batcher's gate is
    /// held.
    /// </summary>
    public event Action<TelemetryBatch>? BatchPersisted
    {
        add => _batcher.BatchPersisted += value;
        remove => _batcher.BatchPersisted -= value;
    }

    public async Task<DatagramCaptureResult> CaptureAsync(
        ReadOnlyMemory<byte> datagram,
        DateTimeOffset receivedAt,
        CancellationToken cancellationToken = default)
    {
        // Holding this gate across the append makes batch order match sequence order, because the
        // next datagram cannot take a number until the previous one is stored.
        await _captureGate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // The number is taken before any storage call, so a datagram whose store or append
            // call throws leaves a gap in the sequence.
            var sequence = checked(_nextSequence++);
            if (!F1PacketHeaderReader.TryRead(datagram.Span, out var header))
            {
                var rejected = new RejectedDatagram(
                    _captureId,
                    sequence,
                    receivedAt,
                    datagram.ToArray(),
                    "Datagram is shorter than the common 29-byte F1 header.");
                await _store.PreserveRejectedDatagramAsync(
                        rejected,
                        cancellationToken)
                    .ConfigureAwait(false);
                return new DatagramCaptureResult(
                    DatagramCaptureStatus.PreservedWithoutHeader,
                    sequence,
                    Header: null,
                    "Datagram is shorter than the common 29-byte F1 header.");
            }

            // Copies the bytes, so the event does not depend on the caller's buffer after this
            // call returns.
            var payload = datagram.ToArray();
            var json = TelemetryEventJson.SerializeLine(
                new CapturedTelemetryEvent(
                    sequence,
                    receivedAt,
                    header,
                    payload));

            // The key is the header's decimal session UID, so datagrams from different sessions
            // never share a batch.
            await _batcher.AppendAsync(
                    header.SessionUidDecimal,
                    json,
                    receivedAt,
                    cancellationToken)
                .ConfigureAwait(false);

            return new DatagramCaptureResult(
                DatagramCaptureStatus.Batched,
                sequence,
                header);
        }
        finally
        {
            _captureGate.Release();
        }
    }

    public Task FlushIfDueAsync(
        DateTimeOffset now,
        CancellationToken cancellationToken = default) =>
        _batcher.FlushIfDueAsync(now, cancellationToken);

    public Task FlushAsync(CancellationToken cancellationToken = default) =>
        _batcher.FlushAsync(cancellationToken);

    /// <summary>
    /// Periodically seals a quiet-but-nonempty batch once its flush interval
    /// has elapsed.
    /// </summary>
    public async Task RunFlushLoopAsync(CancellationToken cancellationToken = default)
    {
        // Polls every 100 ms, so a quiet batch is sealed within about one tick after its interval
        // ends, measured against the caller-supplied receive time.
        using var timer = new PeriodicTimer(
            TimeSpan.FromMilliseconds(100),
            _timeProvider);

        // Only cancellation of this token ends the loop quietly; any other exception from a flush
        // propagates and stops the loop.
        try
        {
            while (await timer.WaitForNextTickAsync(cancellationToken).ConfigureAwait(false))
            {
                await FlushIfDueAsync(_timeProvider.GetUtcNow(), cancellationToken)
                    .ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // The owner of the listener performs the terminal flush after this
            // loop has observed cancellation.
        }
    }
}
