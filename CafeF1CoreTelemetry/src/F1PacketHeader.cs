/*
 * Immutable value holding the fields of one telemetry packet header.
 */
using System.Globalization;

namespace Cafe.F1.Core.Telemetry;

public readonly record struct F1PacketHeader(
    ushort PacketFormat,
    byte PacketVersion,
    byte PacketId,
    ulong SessionUid,
    float SessionTime,
    uint FrameIdentifier,
    uint OverallFrameIdentifier)
{
    /// <summary>
    /// Invariant culture keeps this text independent of the machine's locale.
    /// </summary>
    public string SessionUidDecimal => SessionUid.ToString(CultureInfo.InvariantCulture);
}
