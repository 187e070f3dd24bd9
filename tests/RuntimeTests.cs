/*
 * Drives the client runtime end to end against a StandIn server. A Harness wires configuration,
 * the JSON settings store, the SQLite capture store and the device API client into a
 * FenraDexRuntime. Tests watch the runtime only through its StatusChanged events, polling the
 * latest status, and they send real UDP datagrams to its configured port. Two tests cover pure
 * helpers: the finalize timing rule and reading configuration variables. UpdateServiceTests checks
 * the Velopack update service before and after a test locator makes the process look installed.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Cafe.F1.Client;
using Cafe.F1.Infrastructure.Configuration;
using Cafe.F1.Infrastructure.Remote;
using Cafe.F1.Infrastructure.Storage;
using Microsoft.Data.Sqlite;

namespace CafeF1.Tests;

public class RuntimeTests
{
    /// <summary>
    /// The runtime as the program builds it, but with a pass-through protector, a temp data folder,
    /// a free UDP port and the stand-in's address.
    /// </summary>
    private sealed class Harness : IAsyncDisposable
    {
        /// <summary>
        /// The folder lives as long as the harness and is removed only after the runtime is
        /// disposed.
        /// </summary>
        private readonly TempFolder _folder = new();

        public Harness(StandIn server)
        {
            // Only the API address, UDP port and data directory are supplied. Every other variable
            // reads as unset, so its default applies.
            Configuration = FenraDexClientConfiguration.FromVariables(name => name switch
            {
                "FENRADEX_API_BASE_ADDRESS" => server.BaseAddress.ToString(),
                "FENRADEX_UDP_PORT" => Telemetry.FreeUdpPort().ToString(),
                "FENRADEX_DATA_DIRECTORY" => _folder.Path,
                _ => null
            });
            Settings = new JsonDeviceSettingsStore(Configuration.SettingsPath, new PlainProtector());
            Store = new SqliteRaceCaptureStore(Configuration.DatabasePath);
            // One HttpClient is given both to the API client and to the runtime.
            var httpClient = new HttpClient();
            Runtime = new FenraDexRuntime(
                Configuration,
                Settings,
                Store,
                new FenraDexDeviceApiClient(httpClient, new DeviceApiOptions(Configuration.ApiBaseAddress, Configuration.ApiTimeout)),
                httpClient);
            // Keeps only the latest status. WaitForAsync polls it rather than queueing events.
            Runtime.StatusChanged += (_, status) => Status = status;
        }

        public FenraDexClientConfiguration Configuration { get; }
        public JsonDeviceSettingsStore Settings { get; }
        public SqliteRaceCaptureStore Store { get; }
        public FenraDexRuntime Runtime { get; }
        public FenraDexRuntimeStatus? Status { get; private set; }

        /// <summary>
        /// Until the first StatusChanged, Status is null and the condition is not called.
        /// </summary>
        public Task WaitForAsync(Func<FenraDexRuntimeStatus, bool> condition) =>
            Telemetry.WaitUntilAsync(() => Task.FromResult(Status is { } status && condition(status)));

        /// <summary>
        /// Requests pairing, then redeems the URL the runtime put in its status for the given
        /// player. It waits until the runtime reports that player name.
        /// </summary>
        public async Task<FenraDexRuntimeStatus> PairAsync(StandIn server, string playerName)
        {
            await Runtime.RequestPairingAsync();
            await server.RedeemAsync(Status!.PairingUrl!, playerName);
            await WaitForAsync(status => status.PlayerName == playerName);
            return Status!;
        }

        /// <summary>
        /// Runs raw SQL on a separate connection to the same database file, so a test can change
        /// the schema underneath the running runtime.
        /// </summary>
        public async Task ExecuteAsync(string sql)
        {
            await using var connection = new SqliteConnection($"Data Source={Configuration.DatabasePath}");
            await connection.OpenAsync();
            await using var command = connection.CreateCommand();
            command.CommandText = sql;
            await command.ExecuteNonQueryAsync();
        }

        /// <summary>
        /// The runtime is disposed before the folder is deleted, so it stops before its files are
        /// removed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await Runtime.DisposeAsync();
            _folder.Dispose();
        }
    }

    [Fact]
    public async Task EnrollPairCaptureAndLogOutWithTheRaceUploaded()
    {
        await using var server = await StandIn.StartOrConnectAsync();
        await using var harness = new Harness(server);
        await harness.Runtime.InitializeAsync();
        Assert.Equal(FenraDexRuntimeState.Unenrolled, harness.Status!.State);

        // A failed enrollment throws and leaves the runtime Unenrolled.
        await Assert.ThrowsAsync<DeviceApiException>(() => harness.Runtime.EnrollAsync("unknown-token"));
        Assert.Equal(FenraDexRuntimeState.Unenrolled, harness.Status.State);
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync("Rig 3"));
        Assert.Equal((FenraDexRuntimeState.Ready, "Rig 3"), (harness.Status.State, harness.Status.MachineLabel));
        // Enrollment saves the registration to the settings file, and the saved copy equals the
        // one the runtime holds.
        Assert.Equal(harness.Runtime.Registration, await harness.Settings.LoadAsync());

        await harness.Runtime.RequestPairingAsync();
        Assert.True(harness.Status.PairingRequested);
        Assert.NotNull(harness.Status.PairingUrl);
        // Cancelling clears both the request flag and the URL.
        await harness.Runtime.CancelPairingAsync();
        Assert.Equal((false, null), (harness.Status.PairingRequested, harness.Status.PairingUrl));

        var paired = await harness.PairAsync(server, "Ayrton");
        // While a player is paired, restarting for an update is not allowed. After logout and
        // upload it is.
        Assert.False(harness.Runtime.CanRestartForUpdate);
        // Sends two headered datagrams and a 5-byte one. The wait below expects all three counted
        // as received while the runtime is Capturing.
        await Telemetry.SendAsync(
            harness.Configuration.UdpPort,
            Telemetry.Datagram(42, frame: 1),
            Telemetry.Datagram(42, frame: 2),
            new byte[5]);
        await harness.WaitForAsync(status => status.State == FenraDexRuntimeState.Capturing && status.DatagramsReceived == 3);
        var summary = await harness.Store.GetPlaySessionUploadSummaryAsync(paired.PlaySessionId!.Value);
        // The datagrams opened one capture, which is still open.
        Assert.Equal((1, 1), (summary.Captures, summary.OpenCaptures));

        // The wait after logout lasts until the completion view shows the race as uploaded, with
        // the player cleared.
        await harness.Runtime.LogoutPlayerAsync();
        await harness.WaitForAsync(status => status.ShowingCompletion && status.Upload?.IsUploaded == true);
        Assert.Equal((null, false), (harness.Status.PlayerName, harness.Status.LogoutPending));
        Assert.True(harness.Runtime.CanRestartForUpdate);
    }

    [Fact]
    public async Task AStoreErrorInTheFlushLoopEndsTheCaptureRunWithoutLosingTheRace()
    {
        await using var server = await StandIn.StartAsync();
        await using var harness = new Harness(server);
        await harness.Runtime.InitializeAsync();
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync());
        await harness.PairAsync(server, "Lewis");
        // The trigger makes every insert into telemetry_fragment fail, so the next fragment write
        // puts the runtime into Error.
        await harness.ExecuteAsync("CREATE TRIGGER refuse BEFORE INSERT ON telemetry_fragment BEGIN SELECT RAISE(ABORT, 'store unavailable'); END;");

        await Telemetry.SendAsync(harness.Configuration.UdpPort, Telemetry.Datagram(44));
        await harness.WaitForAsync(status => status.State == FenraDexRuntimeState.Error);
        // With the trigger dropped, logout still uploads a race. This shows the capture survived
        // the failed flush.
        await harness.ExecuteAsync("DROP TRIGGER refuse;");
        await harness.Runtime.LogoutPlayerAsync();
        await harness.WaitForAsync(status => status.ShowingCompletion && status.Upload is { HasRace: true, IsUploaded: true });
    }

    [Fact]
    public async Task ALogoutTheServerRequestsEndsThePlayersSession()
    {
        await using var server = await StandIn.StartAsync();
        await using var harness = new Harness(server);
        await harness.Runtime.InitializeAsync();
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync());
        var paired = await harness.PairAsync(server, "Nico");

        // The logout is requested from the server side. The runtime clears the player and the
        // pending flag without LogoutPlayerAsync being called, and returns to Ready.
        await server.RequestLogoutAsync(paired.MachineId!.Value);
        await harness.WaitForAsync(status => status.PlayerName is null && !status.LogoutPending);
        Assert.Equal(FenraDexRuntimeState.Ready, harness.Status!.State);
    }

    [Fact]
    public async Task ARevokedDeviceAsksForEnrollmentAgain()
    {
        await using var server = await StandIn.StartAsync();
        await using var harness = new Harness(server);
        await harness.Runtime.InitializeAsync();
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync());

        // The runtime notices the revocation by itself and moves to Revoked. Enrolling with a
        // fresh token brings it back to Ready.
        await server.RevokeAsync(harness.Runtime.Registration!.DeviceId);
        await harness.WaitForAsync(status => status.State == FenraDexRuntimeState.Revoked);
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync());
        Assert.Equal(FenraDexRuntimeState.Ready, harness.Status!.State);
    }

    [Fact]
    public async Task AnUnreachableServerLeavesUploadsPending()
    {
        // The server is not declared with await using because the test disposes it midway to make
        // it unreachable.
        var server = await StandIn.StartAsync();
        await using var harness = new Harness(server);
        await harness.Runtime.InitializeAsync();
        await harness.Runtime.EnrollAsync(await server.IssueTokenAsync());

        await server.DisposeAsync();
        // Losing the server moves the runtime to OfflineUploadPending but keeps its registration.
        await harness.WaitForAsync(status => status.State == FenraDexRuntimeState.OfflineUploadPending);
        Assert.NotNull(harness.Runtime.Registration);
    }

    [Fact]
    public async Task ACaptureLeftOpenByACrashIsRecoveredAndUploadedAtStart()
    {
        await using var server = await StandIn.StartAsync();
        await using var harness = new Harness(server);
        // A registration is saved and a capture spooled before InitializeAsync, as if an earlier
        // run had stopped with the capture still open.
        await harness.Settings.SaveAsync(await server.EnrollAsync());
        var capture = await Telemetry.SpoolCaptureAsync(harness.Store);

        await harness.Runtime.InitializeAsync();
        // No UDP traffic is sent, so the play session becomes uploaded only through the startup
        // recovery. The test polls the store until that happens.
        await Telemetry.WaitUntilAsync(async () =>
            (await harness.Store.GetPlaySessionUploadSummaryAsync(capture.PlaySessionId)).IsUploaded);
    }

    [Fact]
    public void ACaptureIsFinalizedTenSecondsAfterClassificationOrFiveMinutesAfterSessionEnd()
    {
        var at = DateTimeOffset.UnixEpoch;
        // The first time is the session end and the second is the final classification. With
        // neither set, nothing is finalized, even an hour later.
        Assert.False(FenraDexRuntime.ShouldFinalizeCapture(null, null, at.AddHours(1)));
        // A session end alone finalizes at exactly five minutes; one tick earlier does not.
        Assert.False(FenraDexRuntime.ShouldFinalizeCapture(at, null, at.AddMinutes(5).AddTicks(-1)));
        Assert.True(FenraDexRuntime.ShouldFinalizeCapture(at, null, at.AddMinutes(5)));
        // Once a classification time is set it governs. A session end an hour old does not
        // finalize before ten seconds have passed since classification.
        Assert.False(FenraDexRuntime.ShouldFinalizeCapture(at.AddHours(-1), at, at.AddSeconds(9)));
        // Ten seconds after classification is enough on its own.
        Assert.True(FenraDexRuntime.ShouldFinalizeCapture(null, at, at.AddSeconds(10)));
    }

    [Fact]
    public void ConfigurationComesFromTheEnvironmentWithDefaults()
    {
        var defaults = FenraDexClientConfiguration.FromVariables(_ => null);
        // When no variable is set, the UDP port is 20777, the timeout is 15 seconds, there is no
        // update source, and start-with-Windows is not managed.
        Assert.Equal((20777, TimeSpan.FromSeconds(15), null, false), (defaults.UdpPort, defaults.ApiTimeout, defaults.UpdateSource, defaults.StartWithWindowsIsManaged));
        Assert.EndsWith(Path.Combine("FenraDex", "F1 Client"), defaults.DataDirectory);

        var variables = new Dictionary<string, string>
        {
            ["FENRADEX_API_BASE_ADDRESS"] = "http://127.0.0.1:5080/fenradex",
            ["FENRADEX_API_TIMEOUT_SECONDS"] = "2.5",
            ["FENRADEX_UDP_PORT"] = "20800",
            ["FENRADEX_DATA_DIRECTORY"] = "/tmp/rig",
            ["FENRADEX_START_WITH_WINDOWS"] = "0",
            ["FENRADEX_UPDATE_SOURCE"] = "https://updates.example/rig"
        };
        var configured = FenraDexClientConfiguration.FromVariables(name => variables.GetValueOrDefault(name));
        // Resolving a relative path against the configured address keeps its fenradex segment.
        // Under Uri rules, that means the stored address ends with a slash.
        Assert.Equal(new Uri("http://127.0.0.1:5080/fenradex/api/device/heartbeat"), new Uri(configured.ApiBaseAddress, "api/device/heartbeat"));
        // Timeout seconds may be fractional. "0" turns start-with-Windows off, and setting the
        // variable at all marks it as managed.
        Assert.Equal((TimeSpan.FromSeconds(2.5), 20800, false, true), (configured.ApiTimeout, configured.UdpPort, configured.StartWithWindows, configured.StartWithWindowsIsManaged));
        // The settings and database file names are fixed inside the data directory.
        Assert.Equal((Path.Combine("/tmp/rig", "device.json"), Path.Combine("/tmp/rig", "telemetry.db")), (configured.SettingsPath, configured.DatabasePath));
    }
}

public class UpdateServiceTests
{
    [Fact]
    public async Task UpdatesAreUnavailableUntilInstalledThenCheckAndDownloadTheFeedsRelease()
    {
        // As the program's start does, before any update manager exists.
        Velopack.VelopackApp.Build().Run();
        // An uninstalled process reports Unavailable at version 0.1.0, with no source or with a
        // folder that holds no feed. Neither the check nor the download raises StatusChanged.
        foreach (var source in new[] { null, Path.GetTempPath() })
        {
            var updates = new VelopackUpdateService(source);
            var changes = 0;
            updates.StatusChanged += (_, _) => changes++;
            await updates.CheckAsync();
            await updates.DownloadAsync();

            Assert.Equal((ApplicationUpdateState.Unavailable, "0.1.0", 0), (updates.Status.State, updates.Status.CurrentVersion, changes));
        }

        // The locator is process-wide: from here on Velopack sees an installed 0.1.0.
        using var folder = new TempFolder();
        var packages = Directory.CreateDirectory(folder.File("packages")).FullName;
        var feed = Directory.CreateDirectory(folder.File("feed")).FullName;
        // The locator reports version 0.1.0 of the package and uses the packages folder as its
        // package directory.
        var locator = new Velopack.Locators.TestVelopackLocator("FenraDex.F1.Client", "0.1.0", packages, null);
        Velopack.VelopackApp.Build().SetLocator(locator).Run();
        var package = "FenraDex.F1.Client-0.2.0-full.nupkg";
        byte[] bytes = [1, 2, 3, 4, 5];
        File.WriteAllBytes(Path.Combine(feed, package), bytes);
        // The release file name follows the locator's channel, or a per-OS default when the
        // locator has none.
        var channel = locator.Channel ?? (OperatingSystem.IsWindows() ? "win" : OperatingSystem.IsMacOS() ? "osx" : "linux");
        File.WriteAllText(
            Path.Combine(feed, $"releases.{channel}.json"),
            JsonSerializer.Serialize(new
            {
                Assets = new[]
                {
                    new
                    {
                        // Both hashes are uppercase hex of the five package bytes, and Size is
                        // their count, which the download below accepts.
                        PackageId = "FenraDex.F1.Client", Version = "0.2.0", Type = "Full", FileName = package,
                        SHA1 = Convert.ToHexString(SHA1.HashData(bytes)), SHA256 = Convert.ToHexString(SHA256.HashData(bytes)), Size = bytes.Length
                    }
                }
            }));

        var installed = new VelopackUpdateService(feed);
        await installed.CheckAsync();
        // The feed offers 0.2.0 over the installed 0.1.0, so the check reports Available.
        Assert.Equal((ApplicationUpdateState.Available, "0.2.0"), (installed.Status.State, installed.Status.AvailableVersion));
        await installed.DownloadAsync();
        // The download finishes at 100 percent and leaves the package in the locator's packages
        // folder.
        Assert.Equal((ApplicationUpdateState.ReadyToRestart, 100), (installed.Status.State, installed.Status.DownloadProgress));
        Assert.True(File.Exists(Path.Combine(packages, package)));
    }
}
