/*
 * Classifies raw datagrams by the packet id in their header: an event packet whose four-byte code
 * after the header is SEND marks session end, and id 8 marks final classification.
 */
using System.Text;

namespace Cafe.F1.Core.Telemetry;

public static class F1SessionEventReader
{
    private const byte EventPacketId = 3;
    private const byte FinalClassificationPacketId = 8;

    public static bool IsSessionEnded(ReadOnlySpan<byte> datagram)
    {
        // A datagram too short for the header plus the four-byte code returns false, so the slice
        // below never runs out of range.
        if (!F1PacketHeaderReader.TryRead(datagram, out var header) ||
            header.PacketId != EventPacketId ||
            datagram.Length < F1PacketHeaderReader.HeaderLength + 4)
        {
            return false;
        }

        return Encoding.ASCII.GetString(datagram[F1PacketHeaderReader.HeaderLength..(F1PacketHeaderReader.HeaderLength + 4)]) == "SEND";
    }

    public static bool IsFinalClassification(ReadOnlySpan<byte> datagram) =>
        F1PacketHeaderReader.TryRead(datagram, out var header) && header.PacketId == FinalClassificationPacketId;
}
