/*
 * Size and timing limits for telemetry batch bodies; the target size is half the hard maximum.
 */
namespace Cafe.F1.Core.Telemetry;

public static class TelemetryBatchLimits
{
    public const int TargetBodyBytes = 1 * 1024 * 1024;
    public const int MaximumBodyBytes = 2 * 1024 * 1024;
    public static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(1);
}
