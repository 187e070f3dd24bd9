/*
 * Exercises the device API client against a StandIn server. It covers enrollment, pairing, capture
 * registration, chunk upload, completion and logout, and how failures surface as
 * DeviceApiException. Every chunk carries the same small gzip payload. Its hash is computed from
 * that payload unless a test passes a wrong one.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Remote;
using FenraDex.F1.Generated;

namespace CafeF1.Tests;

public class DeviceApiTests
{
    /// <summary>
    /// A chunk whose payload is an empty gzip stream, with its true hash unless another is given.
    /// </summary>
    private static PreparedTelemetryChunk Chunk(Guid captureId, string? sha256 = null)
    {
        var payload = new byte[] { 0x1f, 0x8b, 8, 0, 0, 0, 0, 0, 0, 3, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        sha256 ??= Convert.ToHexStringLower(System.Security.Cryptography.SHA256.HashData(payload));
        // Sequence is 0, the uncompressed size is 0 and the attempt count is 1. Only the chunk id
        // is new on each call.
        return new PreparedTelemetryChunk(Guid.NewGuid(), captureId, 0, sha256, payload.Length, 0, payload, 1);
    }

    [Fact]
    public async Task EnrollPairRedeemAndUploadACapture()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.CreateClient();
        var registration = await server.EnrollAsync("Rig 7");
        Assert.Equal(("Rig 7", false), (registration.MachineLabel, registration.LogoutPending));
        // Before pairing, a heartbeat reports no play session.
        Assert.Null((await api.HeartbeatAsync(registration.Credential, 0, "0.1.0")).PlaySession);

        var challenge = await api.CreatePairingChallengeAsync(registration.Credential);
        Assert.StartsWith(server.BaseAddress + "pair/", challenge.PairingUrl.AbsoluteUri);
        Assert.InRange(challenge.ExpiresAt - DateTimeOffset.UtcNow, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(10));
        // Redeeming the pairing URL for a player attaches a play session, which the next heartbeat
        // returns.
        await server.RedeemAsync(challenge.PairingUrl, "Ayrton");
        var session = (await api.HeartbeatAsync(registration.Credential, 0, "0.1.0")).PlaySession;
        Assert.Equal(("Ayrton", null), (session?.PlayerName, session?.LogoutRequestedAt));

        var capture = new LocalRaceCapture(Guid.NewGuid(), session!.Id, "99", 2025, DateTimeOffset.UtcNow);
        // Registering the same capture twice is accepted, so a repeated registration does not
        // fail.
        await api.RegisterCaptureAsync(registration.Credential, capture);
        await api.RegisterCaptureAsync(registration.Credential, capture);
        var chunk = Chunk(capture.CaptureId);
        var completion = new PendingCaptureCompletion(capture, DateTimeOffset.UtcNow, CaptureTerminalSignal.Logout, [chunk.ChunkId], 1);
        // Completing before the listed chunk is uploaded is refused with status 409.
        Assert.Equal(409, (await Assert.ThrowsAsync<DeviceApiException>(() => api.CompleteCaptureAsync(registration.Credential, completion))).StatusCode);
        await api.UploadChunkAsync(registration.Credential, chunk);
        // A second upload of the identical chunk is accepted as well.
        await api.UploadChunkAsync(registration.Credential, chunk);
        Assert.Equal(Response264State.COMPLETE, (await api.CompleteCaptureAsync(registration.Credential, completion)).State);

        // Acknowledging the logout ends the play session, so the next heartbeat has none.
        await api.AcknowledgeLogoutAsync(registration.Credential);
        Assert.Null((await api.HeartbeatAsync(registration.Credential, 0, "0.1.0")).PlaySession);
    }

    [Fact]
    public async Task ErrorsMapToDeviceApiException()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.CreateClient();
        var token = await server.IssueTokenAsync();
        var registration = await api.EnrollAsync(token);

        // An enrollment token works once. Reusing it gives 400 enrollment_token_invalid, which is
        // not a revocation.
        var reused = await Assert.ThrowsAsync<DeviceApiException>(() => api.EnrollAsync(token));
        Assert.Equal((400, "enrollment_token_invalid", false), (reused.StatusCode, reused.ErrorCode, reused.IsRevoked));

        var capture = new LocalRaceCapture(Guid.NewGuid(), Guid.NewGuid(), "99", 2025, DateTimeOffset.UtcNow);
        await api.RegisterCaptureAsync(registration.Credential, capture);
        var mismatch = await Assert.ThrowsAsync<DeviceApiException>(
            () => api.UploadChunkAsync(registration.Credential, Chunk(capture.CaptureId, new string('0', 64))));
        Assert.Equal((422, "chunk_hash_mismatch", false), (mismatch.StatusCode, mismatch.ErrorCode, mismatch.IsRevoked));

        await server.RevokeAsync(registration.DeviceId);
        var revoked = await Assert.ThrowsAsync<DeviceApiException>(() => api.HeartbeatAsync(registration.Credential, 0, "0.1.0"));
        // Of the three errors here, only the 401 device_revoked sets IsRevoked.
        Assert.Equal((401, "device_revoked", true), (revoked.StatusCode, revoked.ErrorCode, revoked.IsRevoked));

        // Points a client at a port from FreeUdpPort, where no HTTP server runs. The connection
        // failure becomes a DeviceApiException with no status code.
        var offline = new FenraDexDeviceApiClient(
            new HttpClient(),
            new DeviceApiOptions(new Uri($"http://127.0.0.1:{Telemetry.FreeUdpPort()}/"), TimeSpan.FromSeconds(5)));
        var unreachable = await Assert.ThrowsAsync<DeviceApiException>(() => offline.HeartbeatAsync("x", 0, "0.1.0"));
        Assert.Equal((null, false), (unreachable.StatusCode, unreachable.IsRevoked));
    }
}
