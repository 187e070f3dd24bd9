using System.Globalization;
using System.Text.Json;

namespace Cafe.F1.Core.Telemetry;

/// <summary>
/// Serializes captured events into JSON Lines format.
/// Payload bytes are base64-encoded as <c>payload</c>.
/// </summary>
/// <remarks>
/// One self-contained JSON object is emitted per line using UTF-8 encoding and a single
/// trailing LF terminator. Property order and timestamp format are fixed.
/// </remarks>
public static class TelemetryEventJson {
    /// <summary>
    /// Produces one JSON-Lines record for the supplied event, including the trailing LF.
    /// </summary>
    /// <param name="telemetryEvent">The captured event to serialize; must not be null.</param>
    /// <returns>UTF-8 encoded bytes for one JSONL line.</returns>
    public static byte[] SerializeLine(CapturedTelemetryEvent telemetryEvent) {
        ArgumentNullException.ThrowIfNull(telemetryEvent);
        ArgumentNullException.ThrowIfNull(telemetryEvent.Payload);
        // Sequence is written unchanged, so negative values are rejected rather than stored.
        if (telemetryEvent.Sequence < 0L) {
            throw new ArgumentOutOfRangeException(nameof(telemetryEvent),
                "Sequence cannot be negative.");
        }

        using var stream = new MemoryStream(EstimateCapacity(telemetryEvent.Payload.Length));
        using (var writer = new Utf8JsonWriter(stream)) {
            writer.WriteStartObject();
            writer.WriteNumber("sequence", telemetryEvent.Sequence);
            writer.WriteString("receivedAt", FormatTimestamp(telemetryEvent.ReceivedAt));
            writer.WriteNumber("packetFormat", telemetryEvent.Header.PacketFormat);
            writer.WriteNumber("packetVersion", telemetryEvent.Header.PacketVersion);
            writer.WriteNumber("packetId", telemetryEvent.Header.PacketId);
            // The session UID is written as a decimal string so readers that parse numbers as
            // doubles keep every digit of a 64-bit value.
            writer.WriteString("sessionUID", telemetryEvent.Header.SessionUidDecimal);
            // JSON has no NaN or Infinity, and WriteNumber throws on non-finite floats, so such
            // values become null instead.
            if (float.IsFinite(telemetryEvent.Header.SessionTime)) {
                writer.WriteNumber("sessionTime", telemetryEvent.Header.SessionTime);
            } else {
                writer.WriteNull("sessionTime");
            }
            writer.WriteNumber("frameIdentifier", telemetryEvent.Header.FrameIdentifier);
            writer.WriteNumber("overallFrameIdentifier", telemetryEvent.Header.OverallFrameIdentifier);
            writer.WriteBase64String("payload", telemetryEvent.Payload);
            writer.WriteEndObject();
        }
        // The LF goes after the writer is disposed, because disposing flushes the buffered JSON;
        // writing it earlier would put the newline before the object.
        stream.WriteByte((byte)'\n');
        return stream.ToArray();
    }

    /// <summary>
    /// Serializes a <see cref="DiagnosticTelemetryEvent"/> using the same line shape as
    /// <see cref="SerializeLine"/>, with zero-valued header fields and an additional
    /// <c>diagnosticReason</c> string so downstream replay can tell the line was synthesized
    /// by the producer.
    /// </summary>
    /// <param name="diagnosticEvent">The diagnostic to serialize; must not be null.</param>
    /// <returns>UTF-8 encoded bytes for one JSONL line.</returns>
    public static byte[] SerializeDiagnosticLine(DiagnosticTelemetryEvent diagnosticEvent) {
        ArgumentNullException.ThrowIfNull(diagnosticEvent);
        // A diagnostic line must carry a non-blank reason, since that field is what tells replay
        // the line is synthesized.
        ArgumentException.ThrowIfNullOrWhiteSpace(diagnosticEvent.Reason);
        ArgumentNullException.ThrowIfNull(diagnosticEvent.Payload);
        if (diagnosticEvent.Sequence < 0L) {
            throw new ArgumentOutOfRangeException(nameof(diagnosticEvent),
                "Sequence cannot be negative.");
        }

        using var stream = new MemoryStream(EstimateCapacity(diagnosticEvent.Payload.Length));
        using (var writer = new Utf8JsonWriter(stream)) {
            writer.WriteStartObject();
            writer.WriteNumber("sequence", diagnosticEvent.Sequence);
            writer.WriteString("receivedAt", FormatTimestamp(diagnosticEvent.ReceivedAt));
            // Producer-synthesized: not parsed from a real F1 packet header.
            writer.WriteNumber("packetFormat", 0);
            writer.WriteNumber("packetVersion", 0);
            writer.WriteNumber("packetId", 0);
            writer.WriteString("sessionUID", "0");
            // Always null here, matching how the packet path writes a non-finite session time.
            writer.WriteNull("sessionTime");
            writer.WriteNumber("frameIdentifier", 0);
            writer.WriteNumber("overallFrameIdentifier", 0);
            writer.WriteString("diagnosticReason", diagnosticEvent.Reason);
            writer.WriteBase64String("payload", diagnosticEvent.Payload);
            writer.WriteEndObject();
        }
        stream.WriteByte((byte)'\n');
        return stream.ToArray();
    }

    /// <summary>
    /// Formats a <see cref="DateTimeOffset"/> as ISO-8601 UTC with millisecond precision and a
    /// trailing Z (<c>yyyy-MM-ddTHH:mm:ss.fffZ</c>). Sub-millisecond detail is truncated.
    /// </summary>
    /// <param name="timestamp">The timestamp; the offset is normalized to UTC before formatting.</param>
    /// <returns>An invariant ISO-8601 timestamp string.</returns>
    public static string FormatTimestamp(DateTimeOffset timestamp) {
        var utc = timestamp.UtcDateTime;
        // Quoting T and Z keeps them literal, and the invariant culture keeps digits and
        // separators fixed regardless of machine locale.
        return utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
    }

    private static int EstimateCapacity(int payloadBytes) {
        // Base64 expansion plus a fixed allowance for the JSON overhead.
        var base64Length = checked((payloadBytes + 2) / 3 * 4);
        // The 320 bytes cover property names, header values and the timestamp; a larger line still
        // works, the stream just grows.
        return checked(base64Length + 320);
    }
}
