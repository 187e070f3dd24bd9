/*
 * Listens for UDP datagrams on the IPv4 loopback address and hands each accepted one, with its
 * receive time, to a caller-supplied handler. The constructor checks the port and size limit up
 * front. RunAsync binds, signals the caller through onBound, then receives into one pooled buffer
 * until the token is cancelled. The handler is awaited before the next receive, so datagrams are
 * handled one at a time.
 */
using System.Buffers;
using System.Net;
using System.Net.Sockets;
using Cafe.F1.Core.Telemetry;

namespace Cafe.F1.Infrastructure.Udp;

public sealed class LoopbackUdpReceiver
{
    private readonly LoopbackUdpOptions _options;
    private readonly TimeProvider _timeProvider;

    public LoopbackUdpReceiver(LoopbackUdpOptions options, TimeProvider? timeProvider = null)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
        _timeProvider = timeProvider ?? TimeProvider.System;
        // Port 0 passes this check; binding to it lets the operating system choose a free port.
        if (_options.Port is < 0 or > 65535)
        {
            throw new ArgumentOutOfRangeException(nameof(options), "UDP port is outside the valid range.");
        }

        // The F1 header length is the smallest size accepted; 65535 is the upper bound.
        if (_options.MaximumDatagramBytes is < F1PacketHeaderReader.HeaderLength or > 65535)
        {
            throw new ArgumentOutOfRangeException(nameof(options), "Maximum datagram size is outside 29..65535.");
        }
    }

    public async Task RunAsync(
        Func<ReadOnlyMemory<byte>, DateTimeOffset, CancellationToken, ValueTask> onDatagram,
        CancellationToken cancellationToken = default)
    {
        await RunAsync(onDatagram, () => { }, cancellationToken).ConfigureAwait(false);
    }

    public async Task RunAsync(
        Func<ReadOnlyMemory<byte>, DateTimeOffset, CancellationToken, ValueTask> onDatagram,
        Action onBound,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(onDatagram);
        ArgumentNullException.ThrowIfNull(onBound);
        using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.ExclusiveAddressUse = true;
        socket.Bind(new IPEndPoint(IPAddress.Loopback, _options.Port));
        // onBound runs after Bind succeeds and before any receive, so a caller can wait on it
        // before sending to the port.
        onBound();

        // Every UDP datagram fits in 65535 bytes, so none is cut short or fails the receive; one
        // longer than MaximumDatagramBytes is dropped below.
        var buffer = ArrayPool<byte>.Shared.Rent(65535);
        try
        {
            // Only tells ReceiveFromAsync which address family to expect; the real sender is read
            // from result.RemoteEndPoint.
            EndPoint remote = new IPEndPoint(IPAddress.Loopback, 0);
            while (!cancellationToken.IsCancellationRequested)
            {
                var result = await socket.ReceiveFromAsync(
                        buffer.AsMemory(0, 65535),
                        SocketFlags.None,
                        remote,
                        cancellationToken)
                    .ConfigureAwait(false);
                // Datagrams whose source is not loopback, or that are longer than
                // MaximumDatagramBytes, are dropped without calling the handler.
                if (result.RemoteEndPoint is not IPEndPoint source || !IPAddress.IsLoopback(source.Address)
                    || result.ReceivedBytes > _options.MaximumDatagramBytes)
                {
                    continue;
                }

                var received = _timeProvider.GetUtcNow();
                // The slice points into the pooled buffer and is overwritten by the next receive,
                // so a handler that keeps the bytes must copy them before returning.
                await onDatagram(buffer.AsMemory(0, result.ReceivedBytes), received, cancellationToken)
                    .ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Only cancellation through the caller's token ends the loop quietly; an
            // OperationCanceledException from any other source propagates.
            return;
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(buffer);
        }
    }
}
