using System.Globalization;
using Cafe.F1.Infrastructure.Udp;

namespace Cafe.F1.Client;

/// <summary>
/// The client's settings, read from FENRADEX_* environment variables with working defaults. The
/// settings JSON and the SQLite database live in DataDirectory.
/// </summary>
internal sealed record FenraDexClientConfiguration(
    Uri ApiBaseAddress,
    TimeSpan ApiTimeout,
    int UdpPort,
    string DataDirectory,
    bool? StartWithWindows,
    string? UpdateSource)
{
    public string SettingsPath => Path.Combine(DataDirectory, "device.json");

    public string DatabasePath => Path.Combine(DataDirectory, "telemetry.db");

    /// <summary>
    /// A set FENRADEX_START_WITH_WINDOWS decides the startup entry, and the window's box is locked.
    /// </summary>
    public bool StartWithWindowsIsManaged => StartWithWindows is not null;

    public static FenraDexClientConfiguration FromEnvironment() =>
        FromVariables(name => Environment.GetEnvironmentVariable(name));

    internal static FenraDexClientConfiguration FromVariables(Func<string, string?> read)
    {
        var address = Value(read, "FENRADEX_API_BASE_ADDRESS") ?? "http://127.0.0.1:5080/";
        // A base without a trailing slash would lose its last path segment in relative requests.
        var apiBaseAddress = new Uri(address.EndsWith('/') ? address : address + "/", UriKind.Absolute);
        var timeoutSeconds = Value(read, "FENRADEX_API_TIMEOUT_SECONDS") is { } timeout
            ? double.Parse(timeout, CultureInfo.InvariantCulture)
            : 15;
        var udpPort = Value(read, "FENRADEX_UDP_PORT") is { } port
            ? int.Parse(port, CultureInfo.InvariantCulture)
            : new LoopbackUdpOptions().Port;
        var dataDirectory = Value(read, "FENRADEX_DATA_DIRECTORY")
            ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "FenraDex",
                "F1 Client");
        bool? startWithWindows = Value(read, "FENRADEX_START_WITH_WINDOWS") is { } start
            ? start is "1" || (start is not "0" && bool.Parse(start))
            : null;
        return new FenraDexClientConfiguration(
            apiBaseAddress,
            TimeSpan.FromSeconds(timeoutSeconds),
            udpPort,
            Path.GetFullPath(dataDirectory),
            startWithWindows,
            Value(read, "FENRADEX_UPDATE_SOURCE"));
    }

    private static string? Value(Func<string, string?> read, string name) =>
        read(name) is { } value && !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
}
