/*
 * Persists race captures and their telemetry in a local SQLite file, and moves them through
 * registration, chunking, upload and completion. A capture row is inserted first and raw fragments
 * are enqueued against it. PrepareChunksAsync then joins unassembled fragments in sequence order
 * into gzip chunks, each carrying a SHA-256 hash. Claim methods hand out due work, and the
 * matching Mark methods either advance the integer state columns (capture 0 → 1 → 2, chunk 0 → 1
 * delivered or 2 rejected) or push the next attempt time forward. Each public call opens its own
 * connection, and timestamps are stored as UTC round-trip strings so that SQL text comparisons
 * order them by time.
 */
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using Cafe.F1.Core.Telemetry;
using Microsoft.Data.Sqlite;

namespace Cafe.F1.Infrastructure.Storage;

/// <summary>
/// One class serves both the capture lifecycle interface and the telemetry queue interface, so both
/// sets of callers share the same tables and state columns.
/// </summary>
public sealed class SqliteRaceCaptureStore : IRaceCaptureStore, ITelemetryStore
{
    /// <summary>
    /// Character cap applied by Truncate to every stored last_error and rejection reason.
    /// </summary>
    private const int MaximumStoredErrorLength = 1000;

    /// <summary>
    /// Built once in the constructor and used by OpenAsync for every new connection.
    /// </summary>
    private readonly string _connectionString;
    /// <summary>
    /// Supplies the timestamps for registration rows, rejected datagrams and chunk rejections;
    /// other timestamps come from the callers' arguments.
    /// </summary>
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// Resolves the path to an absolute one and creates its directory, so the first connection can
    /// create the database file. Nothing touches the database until a method is called.
    /// </summary>
    public SqliteRaceCaptureStore(string databasePath, TimeProvider? timeProvider = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(databasePath);
        _timeProvider = timeProvider ?? TimeProvider.System;

        var fullPath = Path.GetFullPath(databasePath);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
        // ForeignKeys = true makes SQLite enforce the REFERENCES clauses on fragments and chunks
        // for every connection opened from this string. DefaultTimeout is in seconds and bounds
        // how long a command waits on a locked database.
        _connectionString = new SqliteConnectionStringBuilder
        {
            DataSource = fullPath,
            Mode = SqliteOpenMode.ReadWriteCreate,
            Cache = SqliteCacheMode.Shared,
            ForeignKeys = true,
            DefaultTimeout = 5
        }.ToString();
    }

    /// <summary>
    /// Runs the whole schema script in one command. Every CREATE uses IF NOT EXISTS, so repeated
    /// calls leave existing data alone. It must run before any other method, which all assume the
    /// tables exist.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        // WAL mode is stored in the database file, so it stays on for later connections. The
        // unique (capture_id, fragment_sequence) and (capture_id, chunk_sequence) pairs back the
        // duplicate handling in EnqueueBatchAsync and the sequence numbering in
        // PrepareCaptureChunksAsync. rejected_datagram_v2 has no foreign key, so diagnostics can
        // be kept for captures that were never registered.
        command.CommandText = """
PRAGMA journal_mode = WAL;
PRAGMA synchronous = FULL;

CREATE TABLE IF NOT EXISTS race_capture (
    capture_id TEXT NOT NULL PRIMARY KEY,
    play_session_id TEXT NOT NULL,
    f1_session_uid TEXT NOT NULL,
    packet_format INTEGER NOT NULL,
    started_at TEXT NOT NULL,
    ended_at TEXT NULL,
    terminal_signal INTEGER NULL,
    state INTEGER NOT NULL DEFAULT 0,
    registration_attempt_count INTEGER NOT NULL DEFAULT 0,
    registration_next_at TEXT NOT NULL,
    completion_attempt_count INTEGER NOT NULL DEFAULT 0,
    completion_next_at TEXT NOT NULL,
    last_error TEXT NULL,
    completed_at TEXT NULL,
    created_at TEXT NOT NULL,
    updated_at TEXT NOT NULL
);

CREATE TABLE IF NOT EXISTS telemetry_fragment (
    fragment_id TEXT NOT NULL PRIMARY KEY,
    capture_id TEXT NOT NULL REFERENCES race_capture(capture_id),
    fragment_sequence INTEGER NOT NULL,
    session_uid TEXT NOT NULL,
    body BLOB NOT NULL,
    body_bytes INTEGER NOT NULL CHECK (body_bytes >= 1 AND body_bytes <= 2097152),
    assembled_chunk_id TEXT NULL,
    created_at TEXT NOT NULL,
    UNIQUE(capture_id, fragment_sequence)
);
CREATE INDEX IF NOT EXISTS ix_fragment_unassembled
    ON telemetry_fragment(capture_id, assembled_chunk_id, fragment_sequence);

CREATE TABLE IF NOT EXISTS telemetry_chunk (
    chunk_id TEXT NOT NULL PRIMARY KEY,
    capture_id TEXT NOT NULL REFERENCES race_capture(capture_id),
    chunk_sequence INTEGER NOT NULL,
    sha256 TEXT NOT NULL,
    compressed_bytes INTEGER NOT NULL,
    uncompressed_bytes INTEGER NOT NULL,
    payload BLOB NULL,
    state INTEGER NOT NULL DEFAULT 0,
    attempt_count INTEGER NOT NULL DEFAULT 0,
    next_attempt_at TEXT NOT NULL,
    last_error TEXT NULL,
    delivered_at TEXT NULL,
    updated_at TEXT NOT NULL,
    UNIQUE(capture_id, chunk_sequence)
);
CREATE INDEX IF NOT EXISTS ix_chunk_due ON telemetry_chunk(state, next_attempt_at);

CREATE TABLE IF NOT EXISTS rejected_datagram_v2 (
    diagnostic_id TEXT NOT NULL PRIMARY KEY,
    capture_id TEXT NOT NULL,
    sequence INTEGER NOT NULL,
    received_at TEXT NOT NULL,
    payload BLOB NOT NULL,
    reason TEXT NOT NULL,
    created_at TEXT NOT NULL
);
""";
        await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Inserts the capture in state 0 with both next-attempt times set to now, so the capture can
    /// be claimed for registration at once. Because of ON CONFLICT DO NOTHING, registering an
    /// existing capture_id again leaves that row, including its state and attempt counts,
    /// unchanged.
    /// </summary>
    public async Task RegisterLocalCaptureAsync(
        LocalRaceCapture capture,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(capture);
        // Guid.Empty is rejected because the ID becomes the primary key and the foreign-key target
        // for fragments and chunks.
        if (capture.CaptureId == Guid.Empty || capture.PlaySessionId == Guid.Empty)
        {
            throw new ArgumentException("Capture and play-session IDs are required.", nameof(capture));
        }

        // NumberStyles.None accepts only the digits 0-9 and requires the value to fit in a ulong.
        // For example, "123" passes, while "", " 123", "-1", "1,000" and "18446744073709551616"
        // all fail. The UID is still stored as the original string.
        if (!ulong.TryParse(
                capture.F1SessionUid,
                NumberStyles.None,
                CultureInfo.InvariantCulture,
                out _))
        {
            throw new ArgumentException("F1 session UID must be an unsigned decimal string.", nameof(capture));
        }

        var now = _timeProvider.GetUtcNow();
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        command.CommandText = """
INSERT INTO race_capture (
    capture_id, play_session_id, f1_session_uid, packet_format, started_at,
    registration_next_at, completion_next_at, created_at, updated_at)
VALUES ($capture_id, $play_session_id, $session_uid, $packet_format, $started_at,
    $now, $now, $now, $now)
ON CONFLICT DO NOTHING;
""";
        command.Parameters.AddWithValue("$capture_id", capture.CaptureId.ToString("D"));
        command.Parameters.AddWithValue("$play_session_id", capture.PlaySessionId.ToString("D"));
        command.Parameters.AddWithValue("$session_uid", capture.F1SessionUid);
        command.Parameters.AddWithValue("$packet_format", capture.PacketFormat);
        command.Parameters.AddWithValue("$started_at", Format(capture.StartedAt));
        command.Parameters.AddWithValue("$now", Format(now));
        await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Stores one raw telemetry fragment for later chunking. It does not compress or concatenate
    /// anything.
    /// </summary>
    public async Task<StoreInsertResult> EnqueueBatchAsync(
        TelemetryBatch batch,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(batch);
        // The table's CHECK constraint also restricts body_bytes to 1..2097152. Checking here
        // gives callers an ArgumentException before any connection is opened.
        if (batch.Body.Length is < 1 or > TelemetryBatchLimits.MaximumBodyBytes)
        {
            throw new ArgumentException("Telemetry fragment must be between 1 byte and 2 MiB.", nameof(batch));
        }

        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        command.CommandText = """
INSERT INTO telemetry_fragment (
    fragment_id, capture_id, fragment_sequence, session_uid, body, body_bytes, created_at)
VALUES ($fragment_id, $capture_id, $sequence, $session_uid, $body, $body_bytes, $created_at)
ON CONFLICT DO NOTHING;
""";
        command.Parameters.AddWithValue("$fragment_id", batch.BatchId.ToString("D"));
        command.Parameters.AddWithValue("$capture_id", batch.CaptureId.ToString("D"));
        command.Parameters.AddWithValue("$sequence", batch.BatchSequence);
        command.Parameters.AddWithValue("$session_uid", batch.SessionUid);
        // Declared as a Blob so the byte array is stored as raw bytes.
        command.Parameters.Add("$body", SqliteType.Blob).Value = batch.Body;
        command.Parameters.AddWithValue("$body_bytes", batch.Body.Length);
        command.Parameters.AddWithValue("$created_at", Format(batch.CreatedAt));
        // ON CONFLICT DO NOTHING makes a repeated fragment ID or a repeated (capture, sequence)
        // pair affect 0 rows, which is reported as AlreadyPresent. The foreign key means the capture
        // row must already exist.
        var rows = await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
        return rows == 1 ? StoreInsertResult.Inserted : StoreInsertResult.AlreadyPresent;
    }

    /// <summary>
    /// Each call creates a new diagnostic_id, so preserving the same datagram twice stores two
    /// rows.
    /// </summary>
    public async Task PreserveRejectedDatagramAsync(
        RejectedDatagram datagram,
        CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        command.CommandText = """
INSERT INTO rejected_datagram_v2 (
    diagnostic_id, capture_id, sequence, received_at, payload, reason, created_at)
VALUES ($id, $capture_id, $sequence, $received_at, $payload, $reason, $created_at);
""";
        command.Parameters.AddWithValue("$id", Guid.NewGuid().ToString("D"));
        command.Parameters.AddWithValue("$capture_id", datagram.CaptureId.ToString("D"));
        command.Parameters.AddWithValue("$sequence", datagram.Sequence);
        command.Parameters.AddWithValue("$received_at", Format(datagram.ReceivedAt));
        command.Parameters.Add("$payload", SqliteType.Blob).Value = datagram.Payload;
        command.Parameters.AddWithValue("$reason", Truncate(datagram.Reason));
        // created_at, not received_at, is the column that CleanupDeliveredPayloadsAsync compares
        // with its cutoff.
        command.Parameters.AddWithValue("$created_at", Format(_timeProvider.GetUtcNow()));
        await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// COALESCE keeps the first ended_at and signal that were written. A second close of the same
    /// capture only moves updated_at. For example, closing at T1 with one signal and then at T2
    /// with another leaves ended_at = T1 and the first signal. An unknown captureId updates no rows
    /// and raises no error.
    /// </summary>
    public Task CloseCaptureAsync(
        Guid captureId,
        DateTimeOffset endedAt,
        CaptureTerminalSignal signal,
        CancellationToken cancellationToken = default)
    {
        const string sql = """
UPDATE race_capture
SET ended_at = COALESCE(ended_at, $ended_at),
    terminal_signal = COALESCE(terminal_signal, $signal),
    updated_at = $ended_at
WHERE capture_id = $capture_id;
""";
        return ExecuteAsync(sql, command =>
        {
            command.Parameters.AddWithValue("$capture_id", captureId.ToString("D"));
            command.Parameters.AddWithValue("$ended_at", Format(endedAt));
            command.Parameters.AddWithValue("$signal", (int)signal);
        }, cancellationToken);
    }

    /// <summary>
    /// Unlike CloseCaptureAsync, this overwrites nothing already set, because the WHERE clause
    /// selects only rows whose ended_at is still NULL.
    /// </summary>
    public Task RecoverOpenCapturesAsync(
        DateTimeOffset endedAt,
        CancellationToken cancellationToken = default)
    {
        // Every capture still open is closed with Interrupted. This includes any capture
        // that is open at the moment of the call, not only captures left over from an earlier run.
        const string sql = """
UPDATE race_capture
SET ended_at = $ended_at,
    terminal_signal = $signal,
    updated_at = $ended_at
WHERE ended_at IS NULL;
""";
        return ExecuteAsync(sql, command =>
        {
            command.Parameters.AddWithValue("$ended_at", Format(endedAt));
            command.Parameters.AddWithValue(
                "$signal",
                (int)CaptureTerminalSignal.Interrupted);
        }, cancellationToken);
    }

    /// <summary>
    /// Runs the chunking step for every capture in state 0 or 1 that still has unassembled
    /// fragments. Completed captures in state 2 are skipped. The IDs are collected and the reader
    /// is closed before any chunk is written on the same connection.
    /// </summary>
    public async Task PrepareChunksAsync(
        DateTimeOffset now,
        CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        var captureIds = new List<Guid>();
        await using (var captures = connection.CreateCommand())
        {
            captures.CommandText = """
SELECT DISTINCT c.capture_id
FROM race_capture c
JOIN telemetry_fragment f ON f.capture_id = c.capture_id
WHERE c.state IN (0, 1) AND f.assembled_chunk_id IS NULL;
""";
            await using var reader = await captures.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
            {
                captureIds.Add(Guid.Parse(reader.GetString(0)));
            }
        }

        foreach (var captureId in captureIds)
        {
            await PrepareCaptureChunksAsync(connection, captureId, now, cancellationToken)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Registration claims do not lease rows. They only raise the attempt count, so calling again
    /// before a Mark method moves registration_next_at returns the same captures with a higher
    /// count.
    /// </summary>
    public Task<IReadOnlyList<PendingCaptureRegistration>> ClaimCaptureRegistrationsAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default) =>
        ReadCaptureRegistrationsAsync(now, maximumItems, cancellationToken);

    /// <summary>
    /// The state = 0 guard makes this a one-way 0 → 1 step. Repeating it, or calling it after
    /// completion, changes nothing. updated_at comes from the system UTC clock through AddIdAndNow.
    /// </summary>
    public Task MarkCaptureRegisteredAsync(
        Guid captureId,
        CancellationToken cancellationToken = default) =>
        ExecuteAsync(
            "UPDATE race_capture SET state = 1, last_error = NULL, updated_at = $now " +
            "WHERE capture_id = $id AND state = 0;",
            command => AddIdAndNow(command, captureId),
            cancellationToken);

    /// <summary>
    /// Leaves state unchanged and only delays the next claim by setting registration_next_at, along
    /// with the truncated error text.
    /// </summary>
    public Task MarkCaptureRegistrationRetryAsync(
        Guid captureId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default) =>
        ExecuteRetryAsync("registration_next_at", captureId, nextAttemptAt, error, cancellationToken);

    /// <summary>
    /// Hands out pending, due chunks that still have a payload, but only for captures already
    /// registered (state 1), so a chunk cannot upload before its capture is registered. Results are
    /// ordered oldest due first, then by capture and sequence, and at most maximumItems are
    /// returned.
    /// </summary>
    public async Task<IReadOnlyList<PreparedTelemetryChunk>> ClaimChunksAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default)
    {
        if (maximumItems <= 0) throw new ArgumentOutOfRangeException(nameof(maximumItems));
        var result = new List<PreparedTelemetryChunk>();
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        // RETURNING gives the incremented attempt_count, so a chunk claimed for the first time
        // reports 1. Claiming does not change state or next_attempt_at, so the chunk stays
        // claimable until MarkChunkDeliveredAsync, MarkChunkRetryAsync or MarkChunkRejectedAsync
        // changes it.
        command.CommandText = """
UPDATE telemetry_chunk
SET attempt_count = attempt_count + 1, updated_at = $now
WHERE chunk_id IN (
    SELECT ch.chunk_id
    FROM telemetry_chunk ch
    JOIN race_capture c ON c.capture_id = ch.capture_id
    WHERE ch.state = 0 AND ch.next_attempt_at <= $now AND c.state = 1 AND ch.payload IS NOT NULL
    ORDER BY ch.next_attempt_at, ch.capture_id, ch.chunk_sequence
    LIMIT $limit
)
RETURNING chunk_id, capture_id, chunk_sequence, sha256,
          compressed_bytes, uncompressed_bytes, payload, attempt_count;
""";
        command.Parameters.AddWithValue("$now", Format(now));
        command.Parameters.AddWithValue("$limit", maximumItems);
        await using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
        while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
        {
            result.Add(new PreparedTelemetryChunk(
                Guid.Parse(reader.GetString(0)),
                Guid.Parse(reader.GetString(1)),
                reader.GetInt64(2),
                reader.GetString(3),
                reader.GetInt32(4),
                reader.GetInt32(5),
                (byte[])reader[6],
                reader.GetInt32(7)));
        }
        return result;
    }

    /// <summary>
    /// The state = 0 guard means only a pending chunk becomes delivered. A duplicate call, or a
    /// call for a rejected chunk, has no effect. delivered_at later drives payload cleanup.
    /// </summary>
    public Task MarkChunkDeliveredAsync(
        Guid chunkId,
        DateTimeOffset deliveredAt,
        CancellationToken cancellationToken = default) =>
        ExecuteAsync(
            "UPDATE telemetry_chunk " +
            "SET state = 1, delivered_at = $now, last_error = NULL, updated_at = $now " +
            "WHERE chunk_id = $id AND state = 0;",
            command => AddIdAndNow(command, chunkId, deliveredAt),
            cancellationToken);

    /// <summary>
    /// Keeps the chunk in state 0 and sets next_attempt_at, so ClaimChunksAsync skips it until that
    /// time passes.
    /// </summary>
    public Task MarkChunkRetryAsync(
        Guid chunkId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default) =>
        ExecuteChunkErrorAsync(chunkId, 0, nextAttemptAt, error, cancellationToken);

    /// <summary>
    /// State 2 is final. ClaimChunksAsync selects only state 0, and the capture can no longer pass
    /// the all-delivered test in ClaimCaptureCompletionsAsync.
    /// </summary>
    public Task MarkChunkRejectedAsync(
        Guid chunkId,
        string error,
        CancellationToken cancellationToken = default) =>
        ExecuteChunkErrorAsync(chunkId, 2, _timeProvider.GetUtcNow(), error, cancellationToken);

    /// <summary>
    /// Selects ended, registered, due captures whose telemetry is fully chunked and fully
    /// delivered. It then reads each capture's chunk IDs and increments its completion attempt
    /// count. A capture with no chunks at all, or with any rejected chunk, is never returned.
    /// </summary>
    public async Task<IReadOnlyList<PendingCaptureCompletion>> ClaimCaptureCompletionsAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken = default)
    {
        if (maximumItems <= 0) throw new ArgumentOutOfRangeException(nameof(maximumItems));
        var captures = new List<(LocalRaceCapture Capture, DateTimeOffset EndedAt,
            CaptureTerminalSignal Signal, int AttemptCount)>();

        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using (var command = connection.CreateCommand())
        {
            // The EXISTS clause requires at least one chunk. The first NOT EXISTS requires every
            // fragment to be assembled, and the second requires every chunk to be in state 1. The
            // oldest-ended captures come first.
            command.CommandText = """
SELECT c.capture_id, c.play_session_id, c.f1_session_uid, c.packet_format,
       c.started_at, c.ended_at, c.terminal_signal, c.completion_attempt_count
FROM race_capture c
WHERE c.state = 1 AND c.ended_at IS NOT NULL AND c.completion_next_at <= $now
  AND EXISTS (SELECT 1 FROM telemetry_chunk ch WHERE ch.capture_id = c.capture_id)
  AND NOT EXISTS (
      SELECT 1 FROM telemetry_fragment f
      WHERE f.capture_id = c.capture_id AND f.assembled_chunk_id IS NULL)
  AND NOT EXISTS (
      SELECT 1 FROM telemetry_chunk ch
      WHERE ch.capture_id = c.capture_id AND ch.state != 1)
ORDER BY c.ended_at
LIMIT $limit;
""";
            command.Parameters.AddWithValue("$now", Format(now));
            command.Parameters.AddWithValue("$limit", maximumItems);
            await using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
            {
                var capture = new LocalRaceCapture(
                    Guid.Parse(reader.GetString(0)),
                    Guid.Parse(reader.GetString(1)),
                    reader.GetString(2),
                    checked((ushort)reader.GetInt32(3)),
                    Parse(reader.GetString(4)));
                // The count is the stored value plus one, which matches the increment written
                // further down. A first claim therefore reports 1, in the same way as the
                // RETURNING-based claims.
                captures.Add((capture, Parse(reader.GetString(5)),
                    (CaptureTerminalSignal)reader.GetInt32(6), reader.GetInt32(7) + 1));
            }
        }

        var completions = new List<PendingCaptureCompletion>(captures.Count);
        foreach (var pending in captures)
        {
            // This reuses the open connection. The earlier reader was disposed when its block
            // ended, so this query can run on it.
            var chunkIds = await ReadChunkIdsAsync(
                connection: connection,
                captureId: pending.Capture.CaptureId,
                cancellationToken: cancellationToken).ConfigureAwait(false);
            var completion = new PendingCaptureCompletion(
                pending.Capture,
                pending.EndedAt,
                pending.Signal,
                chunkIds,
                pending.AttemptCount);
            completions.Add(completion);
            // The increment goes through ExecuteAsync on its own connection, one capture at a
            // time. It is not combined with the selection into a single statement.
            await ExecuteAsync(
                "UPDATE race_capture SET completion_attempt_count = completion_attempt_count + 1 " +
                "WHERE capture_id = $id;",
                command => command.Parameters.AddWithValue(
                    "$id", completion.Capture.CaptureId.ToString("D")),
                cancellationToken).ConfigureAwait(false);
        }

        return completions;
    }

    /// <summary>
    /// The state = 1 guard means only a registered capture can complete. completed_at then becomes
    /// the reference time for fragment cleanup.
    /// </summary>
    public Task MarkCaptureCompletedAsync(
        Guid captureId,
        DateTimeOffset completedAt,
        CancellationToken cancellationToken = default) =>
        ExecuteAsync(
            """
UPDATE race_capture
SET state = 2, completed_at = $now, last_error = NULL, updated_at = $now
WHERE capture_id = $id AND state = 1;
""",
            command => AddIdAndNow(command, captureId, completedAt),
            cancellationToken);

    /// <summary>
    /// Sets only completion_next_at and the error, so the capture becomes claimable again once that
    /// time passes.
    /// </summary>
    public Task MarkCaptureCompletionRetryAsync(
        Guid captureId,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken = default) =>
        ExecuteRetryAsync("completion_next_at", captureId, nextAttemptAt, error, cancellationToken);

    /// <summary>
    /// Runs three retention steps in one serializable transaction, so they all commit together. If
    /// any step throws, the transaction is disposed without a commit and nothing changes.
    /// </summary>
    public async Task<int> CleanupDeliveredPayloadsAsync(
        DateTimeOffset cutoff,
        CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var transaction = await connection.BeginTransactionAsync(
            System.Data.IsolationLevel.Serializable,
            cancellationToken).ConfigureAwait(false);

        await using var fragments = connection.CreateCommand();
        fragments.Transaction = (SqliteTransaction)transaction;
        // Removes fragments only for captures completed at or before the cutoff. Fragments of
        // captures that are still in progress are kept.
        fragments.CommandText = """
DELETE FROM telemetry_fragment
WHERE capture_id IN (
    SELECT capture_id FROM race_capture WHERE state = 2 AND completed_at <= $cutoff
);
""";
        fragments.Parameters.AddWithValue("$cutoff", Format(cutoff));
        var deleted = await fragments.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

        await using var rejected = connection.CreateCommand();
        rejected.Transaction = (SqliteTransaction)transaction;
        rejected.CommandText = "DELETE FROM rejected_datagram_v2 WHERE created_at <= $cutoff;";
        rejected.Parameters.AddWithValue("$cutoff", Format(cutoff));
        deleted += await rejected.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

        await using var chunks = connection.CreateCommand();
        chunks.Transaction = (SqliteTransaction)transaction;
        // Chunk rows remain with their hash and sizes, so chunk IDs and counts are unchanged. Only
        // the bytes are released, and ClaimChunksAsync already excludes chunks with a NULL
        // payload.
        chunks.CommandText = """
UPDATE telemetry_chunk SET payload = NULL
WHERE state = 1 AND delivered_at <= $cutoff AND payload IS NOT NULL;
""";
        chunks.Parameters.AddWithValue("$cutoff", Format(cutoff));
        // The total adds deleted fragments, deleted diagnostics and cleared chunk payloads. For
        // example, 3 + 2 + 1 returns 6.
        deleted += await chunks.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
        await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
        return deleted;
    }

    /// <summary>
    /// Each count is a separate statement with no shared transaction, so the numbers can come from
    /// slightly different moments while other writers are active.
    /// </summary>
    public async Task<TelemetryStoreCounts> GetCountsAsync(CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        var pendingFragments = await ScalarIntAsync(
            connection,
            "SELECT COUNT(*) FROM telemetry_fragment WHERE assembled_chunk_id IS NULL;",
            cancellationToken).ConfigureAwait(false);
        var pendingChunks = await ScalarIntAsync(
            connection,
            "SELECT COUNT(*) FROM telemetry_chunk WHERE state = 0;",
            cancellationToken).ConfigureAwait(false);
        var delivered = await ScalarIntAsync(
            connection,
            "SELECT COUNT(*) FROM telemetry_chunk WHERE state = 1;",
            cancellationToken).ConfigureAwait(false);
        var rejected = await ScalarIntAsync(
            connection,
            "SELECT COUNT(*) FROM telemetry_chunk WHERE state = 2;",
            cancellationToken).ConfigureAwait(false);
        var diagnostics = await ScalarIntAsync(
            connection,
            "SELECT COUNT(*) FROM rejected_datagram_v2;",
            cancellationToken).ConfigureAwait(false);
        // The first value combines unassembled fragments and pending chunks; for example, 4 + 2
        // gives 6. The second value is always 0 here.
        return new TelemetryStoreCounts(
            pendingFragments + pendingChunks,
            0,
            delivered,
            rejected,
            diagnostics);
    }

    /// <summary>
    /// Summarises upload progress for one play session. Captures whose packet_format is 0 or whose
    /// UID is "0" are left out of every column.
    /// </summary>
    public async Task<PlaySessionUploadSummary> GetPlaySessionUploadSummaryAsync(
        Guid playSessionId,
        CancellationToken cancellationToken = default)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        // The columns are, in order: the number of captures, captures still open, captures not yet
        // completed, completed captures, unassembled fragments, chunks not delivered (pending or
        // rejected), and rejected chunks. COALESCE turns the NULL that SUM gives over no rows into
        // 0.
        command.CommandText = """
SELECT
    COUNT(*),
    COALESCE(SUM(CASE WHEN c.ended_at IS NULL THEN 1 ELSE 0 END), 0),
    COALESCE(SUM(CASE WHEN c.state != 2 THEN 1 ELSE 0 END), 0),
    COALESCE(SUM(CASE WHEN c.state = 2 THEN 1 ELSE 0 END), 0),
    COALESCE(SUM((
        SELECT COUNT(*) FROM telemetry_fragment f
        WHERE f.capture_id = c.capture_id AND f.assembled_chunk_id IS NULL
    )), 0),
    COALESCE(SUM((
        SELECT COUNT(*) FROM telemetry_chunk ch
        WHERE ch.capture_id = c.capture_id AND ch.state != 1
    )), 0),
    COALESCE(SUM((
        SELECT COUNT(*) FROM telemetry_chunk ch
        WHERE ch.capture_id = c.capture_id AND ch.state = 2
    )), 0)
FROM race_capture c
WHERE c.play_session_id = $play_session_id
  AND c.packet_format != 0
  AND c.f1_session_uid != '0';
""";
        command.Parameters.AddWithValue("$play_session_id", playSessionId.ToString("D"));
        await using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
        // An aggregate query without GROUP BY always yields exactly one row, even for an unknown
        // play session, so the result of ReadAsync is not checked.
        await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
        return new PlaySessionUploadSummary(
            reader.GetInt32(0),
            reader.GetInt32(1),
            reader.GetInt32(2),
            reader.GetInt32(3),
            reader.GetInt32(4),
            reader.GetInt32(5),
            reader.GetInt32(6));
    }

    /// <summary>
    /// Repeatedly takes the oldest unassembled fragments of one capture, compresses them into a
    /// chunk and marks them assembled. It stops when nothing is left or the remainder is not ready
    /// to flush. The terminal flag is read once, before the loop.
    /// </summary>
    private async Task PrepareCaptureChunksAsync(
        SqliteConnection connection,
        Guid captureId,
        DateTimeOffset now,
        CancellationToken cancellationToken)
    {
        bool terminal;
        await using (var terminalCommand = connection.CreateCommand())
        {
            terminalCommand.CommandText = "SELECT ended_at IS NOT NULL FROM race_capture WHERE capture_id = $id;";
            terminalCommand.Parameters.AddWithValue("$id", captureId.ToString("D"));
            terminal = System.Convert.ToInt32(
                await terminalCommand.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false),
                CultureInfo.InvariantCulture) == 1;
        }

        // Each pass re-reads the fragments that are still unassembled, so the fragments assembled
        // by the previous pass drop out.
        while (true)
        {
            var buffered = new List<(Guid FragmentId, byte[] Body, DateTimeOffset CreatedAt)>();
            var bufferedBytes = 0;
            var limitReached = false;
            await using (var fragmentCommand = connection.CreateCommand())
            {
                fragmentCommand.CommandText = """
SELECT fragment_id, body, created_at
FROM telemetry_fragment
WHERE capture_id = $capture_id AND assembled_chunk_id IS NULL
ORDER BY fragment_sequence;
""";
                fragmentCommand.Parameters.AddWithValue("$capture_id", captureId.ToString("D"));
                await using var fragmentReader = await fragmentCommand.ExecuteReaderAsync(cancellationToken)
                    .ConfigureAwait(false);
                while (await fragmentReader.ReadAsync(cancellationToken).ConfigureAwait(false))
                {
                    var body = (byte[])fragmentReader[1];
                    // The first fragment is always taken, so a single fragment larger than the
                    // target still forms its own chunk. For example, with a 1,000-byte target and
                    // fragments of 600, 300 and 200 bytes, the pass buffers 900 bytes and stops at
                    // the 200-byte fragment with limitReached set.
                    if (buffered.Count > 0 && bufferedBytes + body.Length > TelemetryChunkLimits.TargetUncompressedBytes)
                    {
                        limitReached = true;
                        break;
                    }
                    buffered.Add((
                        Guid.Parse(fragmentReader.GetString(0)),
                        body,
                        Parse(fragmentReader.GetString(2))));
                    bufferedBytes += body.Length;
                }
            }

            if (buffered.Count == 0)
            {
                return;
            }

            // Age is measured from the oldest buffered fragment, because the fragments are read in
            // sequence order.
            var aged = now - buffered[0].CreatedAt >= TelemetryChunkLimits.MaximumAggregationAge;
            // A small, fresh batch for a capture that is still open is left for a later call. A
            // chunk is written only when the capture has ended, the oldest fragment is old enough,
            // the next fragment did not fit, or the target size was reached.
            if (!terminal && !aged && !limitReached && bufferedBytes < TelemetryChunkLimits.TargetUncompressedBytes)
            {
                return;
            }

            // Fragment bodies are joined in sequence order with no separators, so
            // uncompressed_bytes is exactly their combined length.
            using var aggregate = new MemoryStream(bufferedBytes);
            foreach (var fragment in buffered)
            {
                aggregate.Write(fragment.Body);
            }

            using var compressed = new MemoryStream();
            // Disposing the GZipStream at the end of this block writes the gzip trailer. leaveOpen
            // keeps the target stream usable for ToArray afterwards.
            using (var gzip = new GZipStream(compressed, CompressionLevel.SmallestSize, leaveOpen: true))
            {
                gzip.Write(aggregate.GetBuffer(), 0, bufferedBytes);
            }

            var payload = compressed.ToArray();
            // This check runs before the transaction starts, so an oversized chunk writes nothing
            // and its fragments stay unassembled.
            if (payload.Length > TelemetryChunkLimits.MaximumCompressedBytes)
            {
                throw new InvalidDataException("A compressed telemetry chunk exceeds the 8 MiB upload limit.");
            }

            // Serializable isolation keeps the sequence read, the chunk insert and the fragment
            // updates together. Either all of them commit or none do.
            await using var transaction = await connection.BeginTransactionAsync(
                System.Data.IsolationLevel.Serializable,
                cancellationToken).ConfigureAwait(false);

            var chunkId = Guid.NewGuid();
            long sequence;
            await using (var sequenceCommand = connection.CreateCommand())
            {
                sequenceCommand.Transaction = (SqliteTransaction)transaction;
                // Numbering starts at 0 for the first chunk of a capture (an empty MAX gives -1 +
                // 1). Each later chunk is the previous highest plus one, which keeps the unique
                // (capture_id, chunk_sequence) pair free.
                sequenceCommand.CommandText = """
SELECT COALESCE(MAX(chunk_sequence), -1) + 1 FROM telemetry_chunk WHERE capture_id = $id;
""";
                sequenceCommand.Parameters.AddWithValue("$id", captureId.ToString("D"));
                sequence = System.Convert.ToInt64(
                    await sequenceCommand.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false),
                    CultureInfo.InvariantCulture);
            }

            await using (var chunkCommand = connection.CreateCommand())
            {
                chunkCommand.Transaction = (SqliteTransaction)transaction;
                chunkCommand.CommandText = """
INSERT INTO telemetry_chunk (
    chunk_id, capture_id, chunk_sequence, sha256, compressed_bytes,
    uncompressed_bytes, payload, next_attempt_at, updated_at)
VALUES ($chunk_id, $capture_id, $sequence, $sha256, $compressed_bytes,
    $uncompressed_bytes, $payload, $now, $now);
""";
                chunkCommand.Parameters.AddWithValue("$chunk_id", chunkId.ToString("D"));
                chunkCommand.Parameters.AddWithValue("$capture_id", captureId.ToString("D"));
                chunkCommand.Parameters.AddWithValue("$sequence", sequence);
                // The hash covers the compressed bytes exactly as they will be uploaded, written
                // as lowercase hex.
                chunkCommand.Parameters.AddWithValue("$sha256", System.Convert.ToHexStringLower(SHA256.HashData(payload)));
                chunkCommand.Parameters.AddWithValue("$compressed_bytes", payload.Length);
                chunkCommand.Parameters.AddWithValue("$uncompressed_bytes", bufferedBytes);
                chunkCommand.Parameters.Add("$payload", SqliteType.Blob).Value = payload;
                // next_attempt_at = now makes the new chunk immediately due for ClaimChunksAsync.
                chunkCommand.Parameters.AddWithValue("$now", Format(now));
                await chunkCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }

            foreach (var fragment in buffered)
            {
                await using var update = connection.CreateCommand();
                update.Transaction = (SqliteTransaction)transaction;
                // The assembled_chunk_id IS NULL guard leaves a fragment untouched if another
                // chunk has already claimed it.
                update.CommandText = """
UPDATE telemetry_fragment SET assembled_chunk_id = $chunk_id WHERE fragment_id = $id AND assembled_chunk_id IS NULL;
""";
                update.Parameters.AddWithValue("$chunk_id", chunkId.ToString("D"));
                update.Parameters.AddWithValue("$id", fragment.FragmentId.ToString("D"));
                await update.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
            await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Works like the chunk claim. It selects due captures in state 0, oldest started first, up to
    /// maximumItems, increments their attempt counts, and returns the new counts through RETURNING.
    /// </summary>
    private async Task<IReadOnlyList<PendingCaptureRegistration>> ReadCaptureRegistrationsAsync(
        DateTimeOffset now,
        int maximumItems,
        CancellationToken cancellationToken)
    {
        if (maximumItems <= 0) throw new ArgumentOutOfRangeException(nameof(maximumItems));
        var result = new List<PendingCaptureRegistration>();
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        command.CommandText = """
UPDATE race_capture
SET registration_attempt_count = registration_attempt_count + 1, updated_at = $now
WHERE capture_id IN (
    SELECT capture_id FROM race_capture
    WHERE state = 0 AND registration_next_at <= $now
    ORDER BY started_at LIMIT $limit
)
RETURNING capture_id, play_session_id, f1_session_uid, packet_format,
          started_at, registration_attempt_count;
""";
        command.Parameters.AddWithValue("$now", Format(now));
        command.Parameters.AddWithValue("$limit", maximumItems);
        await using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
        while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
        {
            result.Add(new PendingCaptureRegistration(
                new LocalRaceCapture(
                    Guid.Parse(reader.GetString(0)),
                    Guid.Parse(reader.GetString(1)),
                    reader.GetString(2),
                    checked((ushort)reader.GetInt32(3)),
                    Parse(reader.GetString(4))),
                reader.GetInt32(5)));
        }
        return result;
    }

    /// <summary>
    /// Returns every chunk of the capture in sequence order. The completion query has already
    /// required all of them to be delivered.
    /// </summary>
    private static async Task<IReadOnlyList<Guid>> ReadChunkIdsAsync(
        SqliteConnection connection,
        Guid captureId,
        CancellationToken cancellationToken)
    {
        var ids = new List<Guid>();
        await using var command = connection.CreateCommand();
        command.CommandText =
            "SELECT chunk_id FROM telemetry_chunk WHERE capture_id = $id ORDER BY chunk_sequence;";
        command.Parameters.AddWithValue("$id", captureId.ToString("D"));
        await using var reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
        while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
        {
            ids.Add(Guid.Parse(reader.GetString(0)));
        }
        return ids;
    }

    /// <summary>
    /// The column name is spliced into the SQL text because SQLite parameters can bind only values,
    /// not identifiers. The callers here pass registration_next_at or completion_next_at.
    /// </summary>
    private Task ExecuteRetryAsync(
        string column,
        Guid id,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken) =>
        ExecuteAsync(
            $"UPDATE race_capture SET {column} = $next, last_error = $error, updated_at = $now " +
            "WHERE capture_id = $id;",
            command =>
            {
                AddIdAndNow(command, id);
                command.Parameters.AddWithValue("$next", Format(nextAttemptAt));
                command.Parameters.AddWithValue("$error", Truncate(error));
            },
            cancellationToken);

    /// <summary>
    /// The state = 0 guard ignores late retries and rejections for chunks that are already
    /// delivered or rejected.
    /// </summary>
    private Task ExecuteChunkErrorAsync(
        Guid id,
        int state,
        DateTimeOffset nextAttemptAt,
        string error,
        CancellationToken cancellationToken) =>
        ExecuteAsync(
            """
UPDATE telemetry_chunk
SET state = $state, next_attempt_at = $next, last_error = $error, updated_at = $now
WHERE chunk_id = $id AND state = 0;
""",
            command =>
            {
                AddIdAndNow(command, id);
                command.Parameters.AddWithValue("$state", state);
                command.Parameters.AddWithValue("$next", Format(nextAttemptAt));
                command.Parameters.AddWithValue("$error", Truncate(error));
            },
            cancellationToken);

    /// <summary>
    /// Opens a fresh connection for one statement and disposes it afterwards, so each call commits
    /// on its own.
    /// </summary>
    private async Task ExecuteAsync(
        string sql,
        Action<SqliteCommand> addParameters,
        CancellationToken cancellationToken)
    {
        await using var connection = await OpenAsync(cancellationToken).ConfigureAwait(false);
        await using var command = connection.CreateCommand();
        command.CommandText = sql;
        addParameters(command);
        await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// When now is omitted, the timestamp comes from DateTimeOffset.UtcNow rather than from the
    /// injected TimeProvider.
    /// </summary>
    private static void AddIdAndNow(
        SqliteCommand command,
        Guid id,
        DateTimeOffset? now = null)
    {
        command.Parameters.AddWithValue("$id", id.ToString("D"));
        command.Parameters.AddWithValue("$now", Format(now ?? DateTimeOffset.UtcNow));
    }

    /// <summary>
    /// The caller owns the returned connection and must dispose it, as every caller here does with
    /// await using.
    /// </summary>
    private async Task<SqliteConnection> OpenAsync(CancellationToken cancellationToken)
    {
        var connection = new SqliteConnection(_connectionString);
        await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
        return connection;
    }

    private static async Task<int> ScalarIntAsync(
        SqliteConnection connection,
        string sql,
        CancellationToken cancellationToken)
    {
        await using var command = connection.CreateCommand();
        command.CommandText = sql;
        var value = await command.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);
        // SQLite returns COUNT(*) as a 64-bit integer. Convert.ToInt32 narrows it and throws
        // OverflowException if the value exceeds int.MaxValue.
        return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converting to UTC first makes every stored value end in +00:00 with seven fractional digits.
    /// The strings are therefore fixed width, and the &lt;= comparisons in SQL match time order.
    /// </summary>
    private static string Format(DateTimeOffset value) =>
        value.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture);

    /// <summary>
    /// RoundtripKind reads back the offset written by Format without adjusting it to local time.
    /// </summary>
    private static DateTimeOffset Parse(string value) =>
        DateTimeOffset.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

    /// <summary>
    /// Keeps only the first 1,000 characters. For example, a 1,500-character error stores
    /// characters 0 to 999, and shorter text is stored unchanged.
    /// </summary>
    private static string Truncate(string value) =>
        value.Length <= MaximumStoredErrorLength ? value : value[..MaximumStoredErrorLength];
}
