/*
 * Decodes the fixed-length header at the start of a telemetry datagram into an F1PacketHeader,
 * reading multi-byte fields little-endian at fixed byte offsets.
 */
using System.Buffers.Binary;

namespace Cafe.F1.Core.Telemetry;

public static class F1PacketHeaderReader
{
    public const int HeaderLength = 29;

    public static bool TryRead(ReadOnlySpan<byte> datagram, out F1PacketHeader header)
    {
        // A datagram shorter than the header yields false with a default header, so callers must
        // check the result before using the header.
        if (datagram.Length < HeaderLength)
        {
            header = default;
            return false;
        }

        // The float is rebuilt from its raw little-endian bits, so decoding does not depend on the
        // host's byte order.
        header = new F1PacketHeader(
            BinaryPrimitives.ReadUInt16LittleEndian(datagram),
            datagram[5],
            datagram[6],
            BinaryPrimitives.ReadUInt64LittleEndian(datagram[7..]),
            BitConverter.Int32BitsToSingle(BinaryPrimitives.ReadInt32LittleEndian(datagram[15..])),
            BinaryPrimitives.ReadUInt32LittleEndian(datagram[19..]),
            BinaryPrimitives.ReadUInt32LittleEndian(datagram[23..]));
        return true;
    }
}
