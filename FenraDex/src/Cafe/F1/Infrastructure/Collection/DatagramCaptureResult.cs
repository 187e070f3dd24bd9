/*
 * Immutable capture outcome: status, sequence number, and optional packet header or error text.
 */
namespace Cafe.F1.Infrastructure.Collection;

using Cafe.F1.Core.Telemetry;

public sealed record DatagramCaptureResult(
    DatagramCaptureStatus Status,
    long Sequence,
    F1PacketHeader? Header = null,
    string? Error = null);
