using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Remote;

namespace Cafe.F1.Infrastructure.Upload;

public sealed partial class RaceCaptureUploader
{
    /// <summary>
    /// Items claimed per phase in one cycle.
    /// </summary>
    public const int UploadBatchSize = 32;

    /// <summary>
    /// One chunk's upload result: Failure is null when the server accepted the chunk.
    /// </summary>
    private sealed record RaceApiChunkOutcome(PreparedTelemetryChunk Chunk, DeviceApiException? Failure = null)
    {
        public bool Success => Failure is null;
    }
}
