namespace Cafe.F1.Infrastructure.Storage;

/// <summary>
/// Queue counts across the whole store: telemetry waiting or in flight, delivered and refused
/// chunks, and preserved short datagrams.
/// </summary>
public sealed record TelemetryStoreCounts(
    int Pending,
    int Sending,
    int Delivered,
    int PermanentlyRejected,
    int RejectedDatagrams);
