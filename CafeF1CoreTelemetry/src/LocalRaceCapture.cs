/*
 * Immutable records describe a local race capture and the upload work tied to it: compressed
 * chunks, a pending registration and a pending completion, each carrying an attempt count; the
 * chunk refers back to its capture by id, while registration and completion carry the whole
 * capture.
 */
namespace Cafe.F1.Core.Telemetry;

public sealed record LocalRaceCapture(Guid CaptureId, Guid PlaySessionId, string F1SessionUid, ushort PacketFormat, DateTimeOffset StartedAt);
public sealed record PreparedTelemetryChunk(Guid ChunkId, Guid CaptureId, long Sequence, string Sha256, int CompressedBytes, int UncompressedBytes, byte[] Payload, int AttemptCount);
public sealed record PendingCaptureRegistration(LocalRaceCapture Capture, int AttemptCount);
public sealed record PendingCaptureCompletion(LocalRaceCapture Capture, DateTimeOffset EndedAt, CaptureTerminalSignal TerminalSignal, IReadOnlyList<Guid> ExpectedChunkIds, int AttemptCount);
