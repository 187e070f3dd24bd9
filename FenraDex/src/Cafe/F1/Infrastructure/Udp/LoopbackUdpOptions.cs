/*
 * Init-only settings with defaults: port 20777 and a 65535-byte datagram limit.
 */
namespace Cafe.F1.Infrastructure.Udp;

public sealed record LoopbackUdpOptions
{
    public int Port
    {
        get;
        init;
    } = 20777;

    /// <summary>
    /// 65535 is the largest value a 16-bit UDP length field can hold.
    /// </summary>
    public int MaximumDatagramBytes
    {
        get;
        init;
    } = 65535;
}
