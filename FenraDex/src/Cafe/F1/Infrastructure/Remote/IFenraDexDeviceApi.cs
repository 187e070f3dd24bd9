/*
 * Remote device operations. Enrollment takes a token and returns a registration, while every other
 * call takes the stored credential string. The calls cover a heartbeat reporting a pending upload
 * count and client version, pairing challenges, acknowledging a logout, registering a local
 * capture, uploading prepared telemetry chunks and completing a capture.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Configuration;

namespace Cafe.F1.Infrastructure.Remote;

public interface IFenraDexDeviceApi
{
    Task<DeviceRegistration> EnrollAsync(
        string token,
        CancellationToken cancellationToken = default);

    Task<HeartbeatResponseDto> HeartbeatAsync(
        string credential,
        int pendingUploadCount,
        string clientVersion,
        CancellationToken cancellationToken = default);

    Task<FenraDex.F1.Generated.PairingChallenge> CreatePairingChallengeAsync(
        string credential,
        CancellationToken cancellationToken = default);

    Task AcknowledgeLogoutAsync(
        string credential,
        CancellationToken cancellationToken = default);

    Task RegisterCaptureAsync(
        string credential,
        LocalRaceCapture capture,
        CancellationToken cancellationToken = default);

    Task UploadChunkAsync(
        string credential,
        PreparedTelemetryChunk chunk,
        CancellationToken cancellationToken = default);

    Task<CaptureResponseDto> CompleteCaptureAsync(
        string credential,
        PendingCaptureCompletion completion,
        CancellationToken cancellationToken = default);
}
