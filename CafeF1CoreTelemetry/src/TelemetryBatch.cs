/*
 * Immutable record for one sequenced byte batch, tagged with capture, batch and session
 * identifiers.
 */
namespace Cafe.F1.Core.Telemetry;

public sealed record TelemetryBatch(
    Guid CaptureId,
    Guid BatchId,
    long BatchSequence,
    string PlaySessionId,
    string SessionUid,
    byte[] Body,
    DateTimeOffset CreatedAt);
