/*
 * Checks the Core telemetry helpers: the packet header reader, the session event detectors and the
 * JSON line serializers. All datagrams come from Telemetry.Datagram, so the expected header values
 * reflect what that builder writes.
 */
using System.Text;
using System.Text.Json;
using Cafe.F1.Core.Telemetry;

namespace CafeF1.Tests;

public class CoreTelemetryTests
{
    [Fact]
    public void HeaderReaderReadsLittleEndianFieldsAndRefusesShortDatagrams()
    {
        // Using ulong.MaxValue as the session uid checks that the top bit survives both the
        // little-endian read and the decimal rendering.
        var datagram = Telemetry.Datagram(ulong.MaxValue, packetId: 6, frame: 42);

        Assert.True(F1PacketHeaderReader.TryRead(datagram, out var header));
        Assert.Equal(new F1PacketHeader(2025, 1, 6, ulong.MaxValue, 12.5f, 42, 142), header);
        Assert.Equal("18446744073709551615", header.SessionUidDecimal);
        // A 28-byte slice is too short for a header, and the failed read resets header to default
        // instead of leaving the earlier value.
        Assert.False(F1PacketHeaderReader.TryRead(datagram.AsSpan(0, 28), out header));
        Assert.Equal(default, header);
    }

    [Fact]
    public void SessionEventReaderMatchesSendExactlyAndFinalClassificationById()
    {
        // The event code must be exactly "SEND" under packet id 3. A lowercase code, a
        // three-letter code, or the same code under packet id 2 is not a session end.
        Assert.True(F1SessionEventReader.IsSessionEnded(Telemetry.Datagram(7, packetId: 3, body: "SEND")));
        Assert.False(F1SessionEventReader.IsSessionEnded(Telemetry.Datagram(7, packetId: 3, body: "send")));
        Assert.False(F1SessionEventReader.IsSessionEnded(Telemetry.Datagram(7, packetId: 3, body: "SEN")));
        Assert.False(F1SessionEventReader.IsSessionEnded(Telemetry.Datagram(7, packetId: 2, body: "SEND")));
        // Final classification is recognized by packet id 8 alone, with no body.
        Assert.True(F1SessionEventReader.IsFinalClassification(Telemetry.Datagram(7, packetId: 8)));
        Assert.False(F1SessionEventReader.IsFinalClassification(Telemetry.Datagram(7, packetId: 3)));
    }

    [Fact]
    public void JsonLineHasFixedShapeAndTerminator()
    {
        var payload = new byte[] { 1, 2, 3 };
        // A NaN session time is written as null, since JSON has no NaN.
        var header = new F1PacketHeader(2025, 1, 2, ulong.MaxValue, float.NaN, 5, 6);
        var line = TelemetryEventJson.SerializeLine(new CapturedTelemetryEvent(
            9,
            new DateTimeOffset(2026, 1, 2, 3, 4, 5, 678, TimeSpan.FromHours(2)).AddTicks(9),
            header,
            payload));

        Assert.Equal((byte)'\n', line[^1]);
        Assert.Equal(1, line.Count(b => b == (byte)'\n'));
        // Payload bytes 1, 2, 3 appear base64-encoded as "AQID", and the 64-bit session uid
        // appears as a decimal string.
        Assert.Equal(
            "{\"sequence\":9,\"receivedAt\":\"2026-01-02T01:04:05.678Z\",\"packetFormat\":2025,\"packetVersion\":1," +
            "\"packetId\":2,\"sessionUID\":\"18446744073709551615\",\"sessionTime\":null,\"frameIdentifier\":5," +
            "\"overallFrameIdentifier\":6,\"payload\":\"AQID\"}\n",
            Encoding.UTF8.GetString(line));
        // A negative sequence is refused.
        Assert.Throws<ArgumentOutOfRangeException>(() => TelemetryEventJson.SerializeLine(
            new CapturedTelemetryEvent(-1, DateTimeOffset.UnixEpoch, header, payload)));
    }

    [Fact]
    public void DiagnosticLineCarriesItsReasonAndZeroHeader()
    {
        // A diagnostic line has no header, so its header fields are written as zero or null, with
        // the reason added.
        var line = TelemetryEventJson.SerializeDiagnosticLine(
            new DiagnosticTelemetryEvent(0, DateTimeOffset.UnixEpoch, "short", [7]));
        using var json = JsonDocument.Parse(line);

        Assert.Equal("short", json.RootElement.GetProperty("diagnosticReason").GetString());
        Assert.Equal("0", json.RootElement.GetProperty("sessionUID").GetString());
        Assert.Equal(JsonValueKind.Null, json.RootElement.GetProperty("sessionTime").ValueKind);
        // A reason that is only whitespace is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => TelemetryEventJson.SerializeDiagnosticLine(
            new DiagnosticTelemetryEvent(0, DateTimeOffset.UnixEpoch, " ", [7])));
    }
}
