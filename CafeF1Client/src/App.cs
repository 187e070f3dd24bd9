using System.Windows;
using Velopack;

namespace Cafe.F1.Client;

/// <summary>
/// The tray program's start. One copy runs per login; the window hides to the tray, so the
/// application shuts down only when an exit path calls Shutdown.
/// </summary>
public sealed class App : Application
{
    [STAThread]
    public static void Main(string[] args)
    {
        VelopackApp.Build()
            .OnBeforeUninstallFastCallback(_ => WindowsStartupRegistration.RemoveStartupEntry())
            .Run();

        using var lease = SingleInstanceLease.Acquire();
        if (!lease.IsPrimary)
        {
            // Acquire has already signalled the running copy to come forward.
            return;
        }

        var configuration = FenraDexClientConfiguration.FromEnvironment();
        // The environment's choice wins; otherwise the first run starts with Windows by default.
        if (configuration.StartWithWindows is { } startWithWindows)
        {
            WindowsStartupRegistration.SetEnabled(startWithWindows);
        }
        else if (!WindowsStartupRegistration.IsConfigured())
        {
            WindowsStartupRegistration.SetEnabled(true);
        }

        var runtime = new FenraDexRuntime(configuration);
        var app = new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
        var window = new MainWindow(runtime, configuration, new VelopackUpdateService(configuration.UpdateSource));
        lease.ListenForActivation(() => app.Dispatcher.BeginInvoke(window.OpenFromTray));
        app.Startup += async (_, _) =>
        {
            if (!args.Contains("--background"))
            {
                window.Show();
            }

            await window.InitializeAsync();
            await window.CheckForUpdatesOnStartupAsync();
        };
        app.Run();
        runtime.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
