/*
 * Shared test helpers. StandIn either starts a local HTTP server or connects to one already
 * running, and drives its console endpoints through one HttpClient rooted at BaseAddress. Those
 * endpoints issue enrollment tokens, redeem pairing URLs, request logout and revoke devices.
 * CreateClient builds the production device API client against the same address. Telemetry builds
 * raw header-plus-body datagrams, spools them into a SQLite capture store through a
 * TelemetryCollector, sends them over loopback UDP and polls a condition until a deadline.
 * TempFolder owns a temporary directory for database files, and PlainProtector is a reversible
 * ISecretProtector that adds a prefix.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using Cafe.F1.Core.Telemetry;
using Cafe.F1.Infrastructure.Collection;
using Cafe.F1.Infrastructure.Configuration;
using Cafe.F1.Infrastructure.Remote;
using Cafe.F1.Infrastructure.Storage;
using FenraDex.StandIn;
using Microsoft.AspNetCore.Builder;

namespace CafeF1.Tests;

/// <summary>
/// The FenraDex stand-in on a free loopback port, with the console and web-app actions that the
/// client waits for.
/// </summary>
public sealed class StandIn : IAsyncDisposable
{
    /// <summary>
    /// Null when connected to an externally started server; DisposeAsync then only disposes Http
    /// and leaves that server running.
    /// </summary>
    private readonly WebApplication? _app;

    private StandIn(WebApplication? app, Uri baseAddress)
    {
        _app = app;
        BaseAddress = baseAddress;
        // BaseAddress always ends in "/", so relative paths such as "console/enrollment-tokens"
        // are appended to it rather than replacing its last segment.
        Http = new HttpClient { BaseAddress = baseAddress };
    }

    public Uri BaseAddress { get; }

    public HttpClient Http { get; }

    public static async Task<StandIn> StartAsync(int port = 0)
    {
        // Port 0 lets the OS choose a free port; after StartAsync, app.Urls reports the bound
        // address, and Single() expects exactly one.
        var app = StandInServer.Create(["--urls", $"http://127.0.0.1:{port}"]);
        await app.StartAsync();
        return new StandIn(app, new Uri(app.Urls.Single() + "/"));
    }

    /// <summary>
    /// The stand-in that FENRADEX_API_BASE_ADDRESS names, started by hand to watch its output, or
    /// else one of the test's own.
    /// </summary>
    public static Task<StandIn> StartOrConnectAsync() =>
        Environment.GetEnvironmentVariable("FENRADEX_API_BASE_ADDRESS") is { Length: > 0 } address
            ? Task.FromResult(new StandIn(null, new Uri(address.TrimEnd('/') + "/")))
            : StartAsync();

    /// <summary>
    /// Each call builds a new HttpClient and a DeviceApiOptions holding BaseAddress and a
    /// five-second TimeSpan, separate from Http.
    /// </summary>
    public FenraDexDeviceApiClient CreateClient() =>
        new(new HttpClient(), new DeviceApiOptions(BaseAddress, TimeSpan.FromSeconds(5)));

    public async Task<string> IssueTokenAsync(string machineLabel = "Rig 1")
    {
        // Sends { "machineLabel": … } as JSON and throws on a non-success status. GetProperty
        // throws if the response has no "token" property.
        var response = await Http.PostAsJsonAsync("console/enrollment-tokens", new { machineLabel });
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString()!;
    }

    /// <summary>
    /// Issues a token through the console and then enrolls with it through the device client,
    /// covering both sides in one call.
    /// </summary>
    public async Task<DeviceRegistration> EnrollAsync(string machineLabel = "Rig 1") =>
        await CreateClient().EnrollAsync(await IssueTokenAsync(machineLabel));

    /// <summary>
    /// pairingUrl is expected to be absolute, in which case Http ignores BaseAddress.
    /// </summary>
    public async Task RedeemAsync(Uri pairingUrl, string playerName) =>
        (await Http.PostAsJsonAsync(pairingUrl, new { playerName })).EnsureSuccessStatusCode();

    public async Task RequestLogoutAsync(Guid machineId) =>
        (await Http.PostAsync($"console/machines/{machineId:D}/logout", null)).EnsureSuccessStatusCode();

    public async Task RevokeAsync(Guid deviceId) =>
        (await Http.PostAsync($"console/devices/{deviceId:D}/revoke", null)).EnsureSuccessStatusCode();

    public async ValueTask DisposeAsync()
    {
        Http.Dispose();
        if (_app is not null)
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}

public static class Telemetry
{
    /// <summary>
    /// A datagram with the 29-byte F1 header and an optional body after it.
    /// </summary>
    public static byte[] Datagram(ulong sessionUid, byte packetId = 0, uint frame = 1, string body = "")
    {
        // The array holds 29 header bytes plus one byte per body character. Bytes 0–1, 5, 6, 7–14,
        // 15–18, 19–22 and 23–26 are written below, and bytes 2–4, 27 and 28 stay zero.
        var datagram = new byte[29 + body.Length];
        BinaryPrimitives.WriteUInt16LittleEndian(datagram, 2025);
        datagram[5] = 1;
        datagram[6] = packetId;
        BinaryPrimitives.WriteUInt64LittleEndian(datagram.AsSpan(7), sessionUid);
        BinaryPrimitives.WriteSingleLittleEndian(datagram.AsSpan(15), 12.5f);
        BinaryPrimitives.WriteUInt32LittleEndian(datagram.AsSpan(19), frame);
        // Example: Datagram(77, frame: 3) puts 77 at offset 7, 3 at offset 19 and 103 at offset
        // 23.
        BinaryPrimitives.WriteUInt32LittleEndian(datagram.AsSpan(23), frame + 100);
        // ASCII encodes one byte per character, so the body exactly fills the space after offset
        // 29.
        System.Text.Encoding.ASCII.GetBytes(body).CopyTo(datagram, 29);
        return datagram;
    }

    /// <summary>
    /// Registers a capture of F1 session 77 in the store and spools that many datagrams of it
    /// through a collector, as the runtime does during a race.
    /// </summary>
    public static async Task<LocalRaceCapture> SpoolCaptureAsync(SqliteRaceCaptureStore store, int datagrams = 1)
    {
        // The store is initialized before the capture is registered, and the capture is registered
        // before the collector writes to it.
        await store.InitializeAsync();
        var capture = new LocalRaceCapture(Guid.NewGuid(), Guid.NewGuid(), "77", 2025, DateTimeOffset.UtcNow);
        await store.RegisterLocalCaptureAsync(capture);
        var collector = new TelemetryCollector(store, capture.CaptureId, capture.PlaySessionId.ToString("D"));
        // Frames run from 0 to datagrams−1, all with session 77; zero or a negative count spools
        // nothing.
        for (uint frame = 0; frame < datagrams; frame++)
        {
            await collector.CaptureAsync(Datagram(77, frame: frame), DateTimeOffset.UtcNow);
        }

        // Flushes once, after every datagram, before the capture is returned.
        await collector.FlushAsync();
        return capture;
    }

    public static int FreeUdpPort()
    {
        // Binding to port 0 makes the OS pick a port. The socket is disposed on return, so that
        // port is unbound again when the caller gets it.
        using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        return ((IPEndPoint)socket.LocalEndPoint!).Port;
    }

    public static async Task SendAsync(int port, params byte[][] datagrams)
    {
        using var client = new UdpClient();
        foreach (var datagram in datagrams)
        {
            await client.SendAsync(datagram, new IPEndPoint(IPAddress.Loopback, port));
        }
    }

    public static async Task WaitUntilAsync(Func<Task<bool>> condition, int seconds = 20)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        // The condition is evaluated before the deadline is checked, so it runs at least once and
        // returns at once if already true. Otherwise it is polled every 100 ms, and the test fails
        // once the deadline passes.
        while (!await condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "The awaited condition did not come true in time.");
            await Task.Delay(100);
        }
    }
}

public sealed class TempFolder : IDisposable
{
    public string Path { get; } = Directory.CreateTempSubdirectory("cafef1-").FullName;

    public string File(string name) => System.IO.Path.Combine(Path, name);

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database file open, which would make the
        // recursive delete fail.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(Path, recursive: true);
    }
}

public sealed class PlainProtector : ISecretProtector
{
    /// <summary>
    /// Example: Protect("abc") gives "protected:abc", and Unprotect returns "abc".
    /// </summary>
    public string Protect(string plaintext) => "protected:" + plaintext;

    /// <summary>
    /// Strips as many characters as the prefix has without checking them; an input shorter than the
    /// prefix throws ArgumentOutOfRangeException.
    /// </summary>
    public string Unprotect(string protectedValue) => protectedValue["protected:".Length..];
}
