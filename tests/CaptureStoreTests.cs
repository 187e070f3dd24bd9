/*
 * Tests the local SQLite capture store from the UDP receiver through to prepared upload chunks,
 * and also the device settings file. Each test keeps its files in a TempFolder that is removed at
 * the end. The collector tests start from a capture spooled by Telemetry.SpoolCaptureAsync with
 * datagrams: 0. Datagrams pass through TelemetryCollector, which batches them until FlushAsync,
 * before chunks are prepared and claimed. A crash restart is simulated by opening a second store
 * over the same database file.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Collection;
using Cafe.F1.Infrastructure.Configuration;
using Cafe.F1.Infrastructure.Storage;
using Cafe.F1.Infrastructure.Udp;

namespace CafeF1.Tests;

public class CaptureStoreTests
{
    /// <summary>
    /// Opens a store on telemetry.db in the folder and spools a capture with no datagrams. It
    /// returns both, so a test can build a collector for that capture id and play session.
    /// </summary>
    private static async Task<(SqliteRaceCaptureStore Store, LocalRaceCapture Capture)> OpenCaptureAsync(TempFolder folder)
    {
        var store = new SqliteRaceCaptureStore(folder.File("telemetry.db"));
        return (store, await Telemetry.SpoolCaptureAsync(store, datagrams: 0));
    }

    [Fact]
    public async Task DatagramsSentToTheReceiverAreSpooledInOrderAndShortOnesPreserved()
    {
        using var folder = new TempFolder();
        var (store, capture) = await OpenCaptureAsync(folder);
        // The play session id is passed in its "D" form, the hyphenated Guid string.
        var collector = new TelemetryCollector(store, capture.CaptureId, capture.PlaySessionId.ToString("D"));
        var port = Telemetry.FreeUdpPort();
        var received = new List<DatagramCaptureResult>();
        // RunAsync completes bound once it is listening. Awaiting it before sending keeps the
        // first datagrams from going to a port that is not yet bound.
        var bound = new TaskCompletionSource();
        using var stop = new CancellationTokenSource();
        var receiver = new LoopbackUdpReceiver(new LoopbackUdpOptions { Port = port });
        // Each datagram goes through the collector, and its result is recorded in arrival order,
        // which the sequence assertion relies on.
        var run = receiver.RunAsync(
            async (datagram, receivedAt, token) => received.Add(await collector.CaptureAsync(datagram, receivedAt, token)),
            bound.SetResult,
            stop.Token);
        await bound.Task;

        // Two full datagrams for session 77 surround a 10-byte one, which is too short to hold a
        // header.
        await Telemetry.SendAsync(port, Telemetry.Datagram(77, frame: 1), new byte[10], Telemetry.Datagram(77, frame: 2));
        // Polls until all three results are in, because the handler runs as datagrams arrive.
        await Telemetry.WaitUntilAsync(() => Task.FromResult(received.Count == 3));
        // Cancelling and awaiting run stops the receiver before the flush, so no capture call is
        // still in progress when the batch is written.
        stop.Cancel();
        await run;
        await collector.FlushAsync();

        // The short datagram is kept rather than dropped, and it still takes a sequence number, so
        // the three results are numbered 0, 1 and 2.
        Assert.Equal(
            [DatagramCaptureStatus.Batched, DatagramCaptureStatus.PreservedWithoutHeader, DatagramCaptureStatus.Batched],
            received.Select(result => result.Status));
        Assert.Equal([0L, 1L, 2L], received.Select(result => result.Sequence));
        // The counts are read only after FlushAsync, because batched datagrams are written when
        // the collector flushes.
        Assert.Equal(new TelemetryStoreCounts(1, 0, 0, 0, 1), await store.GetCountsAsync());
    }

    [Fact]
    public async Task PreparedChunkIsGzipOfTheJsonLinesWithItsHashAndSizes()
    {
        using var folder = new TempFolder();
        var (store, capture) = await OpenCaptureAsync(folder);
        var collector = new TelemetryCollector(store, capture.CaptureId, capture.PlaySessionId.ToString("D"));
        // Builds the expected JSON lines independently. Each datagram is serialized with the same
        // sequence, received time and header that the collector saw.
        var lines = new List<byte>();
        for (uint frame = 0; frame < 3; frame++)
        {
            var datagram = Telemetry.Datagram(77, frame: frame);
            var receivedAt = DateTimeOffset.UtcNow;
            // receivedAt is passed explicitly, so the expected line's timestamp matches the stored
            // one exactly.
            await collector.CaptureAsync(datagram, receivedAt);
            F1PacketHeaderReader.TryRead(datagram, out var header);
            lines.AddRange(TelemetryEventJson.SerializeLine(new CapturedTelemetryEvent(frame, receivedAt, header, datagram)));
        }

        await collector.FlushAsync();
        await store.MarkCaptureRegisteredAsync(capture.CaptureId);
        var now = DateTimeOffset.UtcNow;
        // A young, small, open capture waits for more fragments.
        await store.PrepareChunksAsync(now);
        Assert.Empty(await store.ClaimChunksAsync(now, 10));

        // Closing the capture with SessionEnded lets the next PrepareChunksAsync turn its
        // fragments into a chunk.
        await store.CloseCaptureAsync(capture.CaptureId, now, CaptureTerminalSignal.SessionEnded);
        await store.PrepareChunksAsync(now);
        var chunk = Assert.Single(await store.ClaimChunksAsync(now, 10));

        // Decompresses the payload and compares the result, as text, with the concatenated
        // expected lines.
        using var gzip = new GZipStream(new MemoryStream(chunk.Payload), CompressionMode.Decompress);
        using var json = new MemoryStream();
        await gzip.CopyToAsync(json);
        Assert.Equal(Encoding.UTF8.GetString(lines.ToArray()), Encoding.UTF8.GetString(json.ToArray()));
        // The hash is the lowercase hex SHA-256 of the compressed payload, not of the JSON.
        Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(chunk.Payload)), chunk.Sha256);
        // The first chunk has sequence 0. CompressedBytes equals the payload length,
        // UncompressedBytes equals the total bytes of the lines, and one claim counts as attempt
        // 1.
        Assert.Equal((0L, chunk.Payload.Length, lines.Count, 1), (chunk.Sequence, chunk.CompressedBytes, chunk.UncompressedBytes, chunk.AttemptCount));
    }

    [Fact]
    public async Task CrashRecoveryClosesOpenCapturesAsInterrupted()
    {
        using var folder = new TempFolder();
        var store = new SqliteRaceCaptureStore(folder.File("telemetry.db"));
        var capture = await Telemetry.SpoolCaptureAsync(store);
        // Claiming the registration returns the spooled capture at attempt 1. Marking it
        // registered then leaves one open capture in the play session summary.
        var registration = Assert.Single(await store.ClaimCaptureRegistrationsAsync(DateTimeOffset.UtcNow, 10));
        Assert.Equal((capture, 1), (registration.Capture, registration.AttemptCount));
        await store.MarkCaptureRegisteredAsync(capture.CaptureId);
        Assert.Equal(1, (await store.GetPlaySessionUploadSummaryAsync(capture.PlaySessionId)).OpenCaptures);

        // A second store over the same file plays the process after a crash; the first store is
        // never closed.
        var restarted = new SqliteRaceCaptureStore(folder.File("telemetry.db"));
        await restarted.InitializeAsync();
        var crashAt = DateTimeOffset.UtcNow;
        // Recovery closes the capture that was left open, with the Interrupted signal checked
        // below, so PrepareChunksAsync can build its chunk.
        await restarted.RecoverOpenCapturesAsync(crashAt);
        await restarted.PrepareChunksAsync(crashAt);
        var chunk = Assert.Single(await restarted.ClaimChunksAsync(crashAt, 10));
        await restarted.MarkChunkDeliveredAsync(chunk.ChunkId, crashAt);
        // A late retry or rejection of the delivered chunk leaves it delivered.
        await restarted.MarkChunkRetryAsync(chunk.ChunkId, crashAt, "late");
        await restarted.MarkChunkRejectedAsync(chunk.ChunkId, "late");

        // The completion carries the Interrupted signal and exactly the one delivered chunk id.
        var completion = Assert.Single(await restarted.ClaimCaptureCompletionsAsync(crashAt, 10));
        Assert.Equal(CaptureTerminalSignal.Interrupted, completion.TerminalSignal);
        Assert.Equal([chunk.ChunkId], completion.ExpectedChunkIds);
        var summary = await restarted.GetPlaySessionUploadSummaryAsync(capture.PlaySessionId);
        // After recovery no capture is open and the session has a race, but the session is not yet
        // marked uploaded.
        Assert.Equal((0, true, false), (summary.OpenCaptures, summary.HasRace, summary.IsUploaded));
    }

    [Fact]
    public async Task SettingsRoundTripThroughTheProtectorAndRefuseAnIncompleteFile()
    {
        using var folder = new TempFolder();
        var path = folder.File("settings/device.json");
        // PlainProtector makes the protected secret readable in the file as "protected:secret".
        var store = new JsonDeviceSettingsStore(path, new PlainProtector());
        var registration = new DeviceRegistration(Guid.NewGuid(), Guid.NewGuid(), " Rig 1 ", "secret", true);

        Assert.Null(await store.LoadAsync());
        await store.SaveAsync(registration);
        Assert.Contains("protected:secret", await File.ReadAllTextAsync(path));
        // The loaded registration equals the saved one, except that the machine label is trimmed
        // of its surrounding spaces.
        Assert.Equal(registration with { MachineLabel = "Rig 1" }, await store.LoadAsync());

        // A file holding only a device id and a label lacks the other registration fields.
        // LoadAsync refuses it with InvalidDataException instead of returning a partial
        // registration.
        await File.WriteAllTextAsync(path, """{"deviceId":"00000000-0000-0000-0000-000000000000","machineLabel":"Rig 1"}""");
        await Assert.ThrowsAsync<InvalidDataException>(() => store.LoadAsync());
        // ClearAsync removes the settings, after which LoadAsync again reports no registration.
        await store.ClearAsync();
        Assert.Null(await store.LoadAsync());
    }
}
