/*
 * Chunk limits: the compressed cap is twice the uncompressed target, alongside bounds on
 * aggregation age and on how long delivered payloads are kept.
 */
namespace Cafe.F1.Core.Telemetry;

public static class TelemetryChunkLimits
{
    public const int TargetUncompressedBytes = 4 * 1024 * 1024;
    public const int MaximumCompressedBytes = 8 * 1024 * 1024;
    public static readonly TimeSpan MaximumAggregationAge = TimeSpan.FromSeconds(15);
    public static readonly TimeSpan DeliveredPayloadRetention = TimeSpan.FromHours(24);
}
