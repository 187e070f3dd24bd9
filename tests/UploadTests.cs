/*
 * Tests RaceCaptureUploader cycles against a locally started server and against an address with
 * nothing bound, and checks the jittered exponential backoff on its own. Each upload test creates
 * a fresh SQLite store in a TempFolder, spools one datagram into a capture and closes it. It then
 * runs RunOnceAsync and compares the RaceUploadCycleResult, the store counts and the play
 * session's upload summary. RecordingDelay records which attempt counts reach the retry delay
 * strategy.
 */
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Remote;
using Cafe.F1.Infrastructure.Storage;
using Cafe.F1.Infrastructure.Upload;
using Microsoft.Data.Sqlite;

namespace CafeF1.Tests;

public class UploadTests
{
    /// <summary>
    /// A closed capture with one batch of telemetry, as the runtime leaves it after a race.
    /// </summary>
    private static async Task<(SqliteRaceCaptureStore Store, LocalRaceCapture Capture)> ClosedCaptureAsync(TempFolder folder)
    {
        var store = new SqliteRaceCaptureStore(folder.File("telemetry.db"));
        var capture = await Telemetry.SpoolCaptureAsync(store);
        // Closing with SessionEnded marks the capture as finished, which makes it a candidate for
        // upload.
        await store.CloseCaptureAsync(capture.CaptureId, DateTimeOffset.UtcNow, CaptureTerminalSignal.SessionEnded);
        return (store, capture);
    }

    [Fact]
    public async Task OneCycleRegistersDeliversAndCompletesACapture()
    {
        using var folder = new TempFolder();
        await using var server = await StandIn.StartAsync();
        var registration = await server.EnrollAsync();
        var (store, capture) = await ClosedCaptureAsync(folder);
        var uploader = new RaceCaptureUploader(store, server.CreateClient(), () => registration.Credential);

        // The first cycle reports one in each of the first three counts and none in the last two.
        // The second finds nothing left to do, and the store shows one item in its third count.
        Assert.Equal(new RaceUploadCycleResult(1, 1, 1, 0, 0), await uploader.RunOnceAsync());
        Assert.Equal(new RaceUploadCycleResult(0, 0, 0, 0, 0), await uploader.RunOnceAsync());
        Assert.Equal(new TelemetryStoreCounts(0, 0, 1, 0, 0), await store.GetCountsAsync());
        Assert.True((await store.GetPlaySessionUploadSummaryAsync(capture.PlaySessionId)).IsUploaded);
    }

    [Fact]
    public async Task FailuresAreRetriedLaterWithTheClaimedAttemptCount()
    {
        using var folder = new TempFolder();
        var (store, _) = await ClosedCaptureAsync(folder);
        var attempts = new List<int>();
        var offline = new FenraDexDeviceApiClient(
            new HttpClient(),
            new DeviceApiOptions(new Uri($"http://127.0.0.1:{Telemetry.FreeUdpPort()}/"), TimeSpan.FromSeconds(5)));
        var uploader = new RaceCaptureUploader(store, offline, () => "credential", new RecordingDelay(attempts));

        // The failure appears in the fourth count, and the delay strategy is asked for attempt 1.
        Assert.Equal(new RaceUploadCycleResult(0, 0, 0, 1, 0), await uploader.RunOnceAsync());
        // The registration waits for its retry time, so the next cycle claims nothing.
        Assert.Equal(new RaceUploadCycleResult(0, 0, 0, 0, 0), await uploader.RunOnceAsync());
        Assert.Equal([1], attempts);
    }

    [Fact]
    public async Task ARevokedCredentialWaitsTheFixedIntervalInsteadOfBackingOff()
    {
        using var folder = new TempFolder();
        await using var server = await StandIn.StartAsync();
        var registration = await server.EnrollAsync();
        // Revoking before the upload makes the server refuse the credential on the first call.
        await server.RevokeAsync(registration.DeviceId);
        var (store, _) = await ClosedCaptureAsync(folder);
        var attempts = new List<int>();
        var uploader = new RaceCaptureUploader(store, server.CreateClient(), () => registration.Credential, new RecordingDelay(attempts));

        Assert.Equal(new RaceUploadCycleResult(0, 0, 0, 1, 0), await uploader.RunOnceAsync());
        // An empty list means the delay strategy was never consulted for the revoked credential.
        Assert.Empty(attempts);
        // Nothing can be claimed four minutes ahead but one registration can be claimed six
        // minutes ahead, so its retry time falls between the two.
        Assert.Empty(await store.ClaimCaptureRegistrationsAsync(DateTimeOffset.UtcNow.AddMinutes(4), 10));
        Assert.Single(await store.ClaimCaptureRegistrationsAsync(DateTimeOffset.UtcNow.AddMinutes(6), 10));
    }

    [Fact]
    public void BackoffDoublesFromTwoSecondsUpToFiveMinutesWithinItsJitter()
    {
        var low = new ExponentialJitterRetryDelayStrategy(nextDouble: () => 0);
        var middle = new ExponentialJitterRetryDelayStrategy(nextDouble: () => 0.5);
        var high = new ExponentialJitterRetryDelayStrategy(nextDouble: () => 1);

        // The expected values fit 2·2^(n−1) seconds times a factor from 0.75 to 1.25. Attempt 4
        // gives 16 s, 12 s and 20 s. Attempt 9 caps 512 s at 300 s, the low factor then gives 225
        // s, and the high result at attempt 40 is still held to five minutes.
        Assert.Equal(TimeSpan.FromSeconds(2), middle.GetDelay(1));
        Assert.Equal(TimeSpan.FromSeconds(16), middle.GetDelay(4));
        Assert.Equal(TimeSpan.FromSeconds(12), low.GetDelay(4));
        Assert.Equal(TimeSpan.FromSeconds(20), high.GetDelay(4));
        Assert.Equal(TimeSpan.FromSeconds(225), low.GetDelay(9));
        Assert.Equal(TimeSpan.FromMinutes(5), high.GetDelay(40));
    }

    [Fact]
    public async Task AChunkTheServerRefusesIsRejectedAndKeepsTheCaptureIncomplete()
    {
        using var folder = new TempFolder();
        await using var server = await StandIn.StartAsync();
        var registration = await server.EnrollAsync();
        var (store, capture) = await ClosedCaptureAsync(folder);
        var uploader = new RaceCaptureUploader(store, server.CreateClient(), () => registration.Credential);
        // Chunks must exist before the sha256 column can be overwritten.
        await store.PrepareChunksAsync(DateTimeOffset.UtcNow);
        await using (var connection = new SqliteConnection($"Data Source={folder.File("telemetry.db")}"))
        {
            await connection.OpenAsync();
            await using var tamper = connection.CreateCommand();
            // Replaces the stored hash of every chunk, so what the uploader sends no longer
            // matches the chunk data. The block closes the connection before the cycle runs.
            tamper.CommandText = "UPDATE telemetry_chunk SET sha256 = $sha;";
            tamper.Parameters.AddWithValue("$sha", new string('0', 64));
            await tamper.ExecuteNonQueryAsync();
        }

        // One item is counted in the first position and one refusal in the last. The store then
        // holds the chunk in its fourth count, and the summary reports one rejected chunk.
        Assert.Equal(new RaceUploadCycleResult(1, 0, 0, 0, 1), await uploader.RunOnceAsync());
        Assert.Equal(new TelemetryStoreCounts(0, 0, 0, 1, 0), await store.GetCountsAsync());
        Assert.Equal(1, (await store.GetPlaySessionUploadSummaryAsync(capture.PlaySessionId)).RejectedRaceChunks);
    }

    private sealed class RecordingDelay(List<int> attempts) : IRetryDelayStrategy
    {
        /// <summary>
        /// Records each attempt count it receives and always returns one minute, which keeps a
        /// failed registration out of immediate re-claims.
        /// </summary>
        public TimeSpan GetDelay(int attemptCount)
        {
            attempts.Add(attemptCount);
            return TimeSpan.FromMinutes(1);
        }
    }
}
