/*
 * Immutable records for received telemetry payloads, each stamped with a sequence number and
 * receipt time.
 */
namespace Cafe.F1.Core.Telemetry;

/// <summary>
/// Record equality compares Payload by array reference, not by contents.
/// </summary>
public sealed record RejectedDatagram(
    Guid CaptureId,
    long Sequence,
    DateTimeOffset ReceivedAt,
    byte[] Payload,
    string Reason);

public sealed record CapturedTelemetryEvent(
    long Sequence,
    DateTimeOffset ReceivedAt,
    F1PacketHeader Header,
    byte[] Payload);

public sealed record DiagnosticTelemetryEvent(
    long Sequence,
    DateTimeOffset ReceivedAt,
    string Reason,
    byte[] Payload);
