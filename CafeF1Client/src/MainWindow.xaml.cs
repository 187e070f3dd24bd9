/*
 * Runs the client's WPF main window, which shows one player panel at a time (initializing,
 * enrollment, welcome, pairing QR, player, completion or error), a device page with diagnostics,
 * and update controls. The runtime and the update service raise events that are queued onto the
 * window's Dispatcher, and ApplyStatus, ApplyCounts and ApplyUpdateStatus then redraw from the
 * values they carry. Button handlers start runtime or update calls and bracket them with SetBusy,
 * and the shared _isBusy flag makes further clicks return early. Closing the window only hides it
 * to a tray icon. A real exit goes through ExitAsync or an update install, which stop the runtime,
 * dispose the tray icon and then shut the application down.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cafe.F1.Infrastructure.Storage;
using Microsoft.Win32;
using QRCoder;
using WinForms = System.Windows.Forms;

namespace Cafe.F1.Client;

[SuppressMessage("Usage", "CA2213", Justification = "The raw tray icon is disposed after the window is closed and the runtime has shut down.")]
public sealed partial class MainWindow : Window
{
    private readonly FenraDexRuntime _runtime;
    private readonly FenraDexClientConfiguration _configuration;
    private readonly IApplicationUpdateService _updates;
    private readonly WinForms.NotifyIcon _trayIcon;
    /// <summary>
    /// Last status applied by ApplyStatus, null until the first one arrives; SetBusy and the
    /// diagnostics copy read it.
    /// </summary>
    private FenraDexRuntimeStatus? _status;
    /// <summary>
    /// URL the QR image was last drawn for, so later statuses carrying the same URL do not render
    /// it again.
    /// </summary>
    private Uri? _renderedPairingUrl;
    /// <summary>
    /// Last error message shown to the user; ApplyStatus and the diagnostics copy display it, and
    /// nothing in this class sets it back to null.
    /// </summary>
    private string? _lastError;
    /// <summary>
    /// True while a handler's awaited operation runs; handlers check it and return, so a second
    /// click cannot start a parallel operation.
    /// </summary>
    private bool _isBusy;
    /// <summary>
    /// Set once shutdown has begun so Window_Closing lets the window close and a second ExitAsync
    /// call returns at once.
    /// </summary>
    private bool _isExiting;
    /// <summary>
    /// Makes the tray balloon appear only the first time the window is hidden.
    /// </summary>
    private bool _shownTrayHint;
    /// <summary>
    /// Guard raised while code sets the checkbox, so StartWithWindowsCheckBox_Changed returns
    /// instead of writing the startup registration back.
    /// </summary>
    private bool _settingStartupPreference;
    /// <summary>
    /// All zero until the first CountsChanged event reaches ApplyCounts.
    /// </summary>
    private TelemetryStoreCounts _counts = new(0, 0, 0, 0, 0);

    internal MainWindow(
        FenraDexRuntime runtime,
        FenraDexClientConfiguration configuration,
        IApplicationUpdateService updates)
    {
        _runtime = runtime;
        _configuration = configuration;
        _updates = updates;
        InitializeComponent();
        ApiOriginText.Text = $"API: {configuration.ApiBaseAddress}";
        UdpEndpointText.Text = $"Game connection: 127.0.0.1:{configuration.UdpPort}";
        StorageLocationText.Text = $"Local data: {configuration.DataDirectory}";
        VersionText.Text = $"FenraDex {updates.Status.CurrentVersion}";
        ChannelText.Text = $"{updates.Status.Channel} channel";
        // The checkbox's Changed handler fires when IsChecked is set here, and the guard makes it
        // return without writing the current value back.
        _settingStartupPreference = true;
        StartWithWindowsCheckBox.IsChecked = WindowsStartupRegistration.IsEnabled();
        // When the environment variable manages startup, the box only displays the current
        // registration and the handler also ignores changes.
        StartWithWindowsCheckBox.IsEnabled = !configuration.StartWithWindowsIsManaged;
        StartWithWindowsCheckBox.ToolTip = configuration.StartWithWindowsIsManaged
            ? "This setting is managed by the FENRADEX_START_WITH_WINDOWS environment variable."
            : null;
        _settingStartupPreference = false;

        // Subscribed after InitializeComponent so the named controls exist by the time any handler
        // runs.
        _runtime.StatusChanged += Runtime_StatusChanged;
        _runtime.CountsChanged += Runtime_CountsChanged;
        _updates.StatusChanged += Updates_StatusChanged;
        // Fills the update panel from the status present now, rather than waiting for the first
        // StatusChanged event.
        ApplyUpdateStatus(_updates.Status);

        // Tray menu clicks go through DispatchToUi, which queues the work on the WPF Dispatcher
        // instead of running it inside the click callback.
        var menu = new WinForms.ContextMenuStrip();
        menu.Items.Add("Open FenraDex", image: null, (_, _) => DispatchToUi(OpenFromTray));
        menu.Items.Add("Device", image: null, (_, _) => DispatchToUi(ShowDevicePage));
        menu.Items.Add(new WinForms.ToolStripSeparator());
        // The async lambda is queued without being awaited; ExitAsync catches its own failures and
        // shows them in a message box.
        menu.Items.Add("Exit FenraDex", image: null, (_, _) => DispatchToUi(async () => await ExitAsync()));

        // Uses the executable's own icon, falling back to the generic application icon when the
        // process path is unknown or no icon can be extracted.
        _trayIcon = new WinForms.NotifyIcon
        {
            Icon = Environment.ProcessPath is { } processPath
                ? System.Drawing.Icon.ExtractAssociatedIcon(processPath) ?? System.Drawing.SystemIcons.Application
                : System.Drawing.SystemIcons.Application,
            Text = "FenraDex",
            ContextMenuStrip = menu,
            Visible = true
        };
        _trayIcon.DoubleClick += (_, _) => DispatchToUi(OpenFromTray);
    }

    public Task InitializeAsync() => _runtime.InitializeAsync();

    public Task CheckForUpdatesOnStartupAsync() => _updates.CheckAsync();

    /// <summary>
    /// Brings the window back from hidden or minimized; switching Topmost on and then off raises it
    /// above other windows without leaving it pinned on top.
    /// </summary>
    internal void OpenFromTray()
    {
        Show();
        WindowState = WindowState.Normal;
        Activate();
        Topmost = true;
        Topmost = false;
        Focus();
    }
    /// <summary>
    /// Sends the entered token to the runtime; the panel change after success comes from the
    /// StatusChanged event, not from this handler.
    /// </summary>
    private async void EnrollButton_Click(object sender, RoutedEventArgs e)
    {
        if (_isBusy)
        {
            return;
        }

        SetBusy(true);
        HideInputError();
        try
        {
            await _runtime.EnrollAsync(EnrollmentTokenTextBox.Password);
            // Cleared only after a successful enrollment, so a rejected token stays in the box for
            // correction.
            EnrollmentTokenTextBox.Clear();
        }
        catch (Exception ex)
        {
            _lastError = ex.Message;
            ShowInputError(ex.Message);
        }
        finally
        {
            SetBusy(false);
        }
    }

    /// <summary>
    /// Asks the runtime for a pairing code; the pairing panel appears only when a status with
    /// PairingRequested arrives.
    /// </summary>
    private async void SignInButton_Click(object sender, RoutedEventArgs e)
    {
        if (_isBusy) return;
        SetBusy(true);
        try
        {
            await _runtime.RequestPairingAsync();
        }
        catch (Exception ex)
        {
            _lastError = ex.Message;
            WelcomeStatusText.Text = "Could not create a sign-in code. Check the connection and try again.";
        }
        finally
        {
            SetBusy(false);
        }
    }

    /// <summary>
    /// Does not set the busy state; the switch back to the welcome panel comes through the next
    /// status event.
    /// </summary>
    private async void PairingBackButton_Click(object sender, RoutedEventArgs e)
    {
        if (_isBusy) return;
        await _runtime.CancelPairingAsync();
    }

    /// <summary>
    /// On failure the player panel stays visible with a message asking for staff, and the error is
    /// kept for diagnostics.
    /// </summary>
    private async void LogoutButton_Click(object sender, RoutedEventArgs e)
    {
        if (_isBusy) return;
        SetBusy(true);
        try { await _runtime.LogoutPlayerAsync(); }
        catch (Exception ex)
        {
            _lastError = ex.Message;
            PlayerStatusText.Text = "Your race could not be saved safely. Please ask staff for help.";
        }
        finally { SetBusy(false); }
    }

    /// <summary>
    /// The completion panel is replaced by whatever the next status from the runtime selects.
    /// </summary>
    private void CompletionDoneButton_Click(object sender, RoutedEventArgs e)
    {
        _runtime.DismissCompletion();
    }

    /// <summary>
    /// InvokeAsync queues the update on the UI thread and is not awaited, so the raising code
    /// returns immediately.
    /// </summary>
    private void Runtime_StatusChanged(object? sender, FenraDexRuntimeStatus status) =>
        Dispatcher.InvokeAsync(() => ApplyStatus(status));

    private void Runtime_CountsChanged(object? sender, TelemetryStoreCounts counts) =>
        Dispatcher.InvokeAsync(() => ApplyCounts(counts));

    private void Updates_StatusChanged(object? sender, ApplicationUpdateStatus status) =>
        Dispatcher.InvokeAsync(() => ApplyUpdateStatus(status));

    /// <summary>
    /// Redraws the device page text and picks one player panel, checking cases in a fixed order so
    /// earlier ones win: Initializing or Stopping first, then Unenrolled or Revoked, then
    /// completion, then a signed-in player, then pairing, then Error, and otherwise the welcome
    /// panel. For example, a Revoked status that still carries a player name shows the enrollment
    /// panel.
    /// </summary>
    private void ApplyStatus(FenraDexRuntimeStatus status)
    {
        _status = status;
        WelcomeMachineText.Text = status.MachineLabel is null ? "Not connected" : $"{status.MachineLabel} is online";

        DeviceMachineText.Text = status.MachineLabel ?? "Not enrolled";
        // Revoked outranks every other label; otherwise a missing machine label reads as not
        // enrolled, and a pending logout outranks plain Enrolled.
        EnrollmentStatusText.Text = status.State == FenraDexRuntimeState.Revoked
            ? "Revoked — new enrollment required"
            : status.MachineLabel is null ? "Not enrolled" : status.LogoutPending ? "Logout pending" : "Enrolled";
        MachineIdText.Text = status.MachineId?.ToString("D") ?? "—";
        DeviceIdText.Text = status.DeviceId?.ToString("D") ?? "—";
        LastContactText.Text = status.LastServerContactAt is { } lastContact
            ? $"Last server contact: {lastContact.ToLocalTime():g}"
            : "Last server contact: Waiting";
        DiagnosticErrorText.Text = _lastError is null ? string.Empty : $"Last error: {_lastError}";

        // Collapses every panel first, so after the branch below exactly one panel is visible.
        HidePlayerPanels();
        if (status.State is FenraDexRuntimeState.Initializing or FenraDexRuntimeState.Stopping)
        {
            InitializingPanel.Visibility = Visibility.Visible;
        }
        else if (status.State is FenraDexRuntimeState.Unenrolled or FenraDexRuntimeState.Revoked)
        {
            EnrollmentPanel.Visibility = Visibility.Visible;
            if (status.State == FenraDexRuntimeState.Revoked)
            {
                ShowInputError("This installation was revoked. Generate a new token in Cafe Console.");
            }
        }
        else if (status.ShowingCompletion)
        {
            // Checked before the player name, so the completion screen shows even while a player
            // name is still present.
            ShowCompletion(status);
        }
        else if (status.PlayerName is not null)
        {
            ShowPlayer(status);
        }
        else if (status.PairingRequested)
        {
            PairingPanel.Visibility = Visibility.Visible;
            ApplyPairingCode(status);
        }
        else if (status.State == FenraDexRuntimeState.Error)
        {
            ErrorPanel.Visibility = Visibility.Visible;
            PlayerErrorText.Text = status.Message;
            _lastError = status.Message;
        }
        else
        {
            WelcomePanel.Visibility = Visibility.Visible;
            // Same rule SetBusy uses: sign-in needs the window idle and no pending logout.
            SignInButton.IsEnabled = !_isBusy && !status.LogoutPending;
            WelcomeStatusText.Text = status.LogoutPending
                ? "Finishing the previous player's logout. Sign-in will return automatically."
                : status.State == FenraDexRuntimeState.OfflineUploadPending
                ? "FenraDex is offline. Sign-in will return when the connection does."
                : string.Empty;
        }

        // Re-read on each status so the button follows the runtime's current answer as well as the
        // busy flag.
        InstallUpdateButton.IsEnabled = !_isBusy && _runtime.CanRestartForUpdate;
        // TrayText gives the short state wording, and it is cut to 63 characters before it is
        // assigned.
        _trayIcon.Text = TruncateTrayText(TrayText(status));
    }

    /// <summary>
    /// Capturing and OfflineUploadPending decide the message before the upload details are looked
    /// at; after that, rejected chunks outrank a finished upload, which outranks a race still
    /// uploading. For example, an upload with 2 rejected chunks and IsUploaded true shows the
    /// danger message.
    /// </summary>
    private void ShowPlayer(FenraDexRuntimeStatus status)
    {
        PlayerPanel.Visibility = Visibility.Visible;
        PlayerHeadlineText.Text = $"Hi, {status.PlayerName}";
        var upload = status.Upload;
        if (status.State == FenraDexRuntimeState.Capturing)
        {
            PlayerStatusDot.Fill = FindBrush("SuccessBrush");
            PlayerStatusText.Text = "Your race is being recorded.";
        }
        else if (status.State == FenraDexRuntimeState.OfflineUploadPending)
        {
            PlayerStatusDot.Fill = FindBrush("WarningBrush");
            PlayerStatusText.Text = "Your race is saved on this PC. It will upload when the connection returns.";
        }
        else if (upload?.RejectedRaceChunks > 0)
        {
            PlayerStatusDot.Fill = FindBrush("DangerBrush");
            PlayerStatusText.Text = "Your race is saved, but the upload needs staff attention.";
        }
        else if (upload?.IsUploaded == true)
        {
            PlayerStatusDot.Fill = FindBrush("SuccessBrush");
            PlayerStatusText.Text = "Your race has been uploaded. Results may take a moment to appear.";
        }
        else if (upload?.HasRace == true)
        {
            PlayerStatusDot.Fill = FindBrush("WarningBrush");
            PlayerStatusText.Text = "Your saved race is uploading.";
        }
        else
        {
            PlayerStatusDot.Fill = FindBrush("SuccessBrush");
            PlayerStatusText.Text = "You're ready to race.";
        }
    }

    /// <summary>
    /// Same ordering as ShowPlayer, except that the runtime state only changes the wording inside
    /// the race-still-uploading case.
    /// </summary>
    private void ShowCompletion(FenraDexRuntimeStatus status)
    {
        CompletionPanel.Visibility = Visibility.Visible;
        var upload = status.Upload;
        if (upload?.RejectedRaceChunks > 0)
        {
            CompletionStatusDot.Fill = FindBrush("DangerBrush");
            CompletionHeadlineText.Text = "Race saved";
            CompletionStatusText.Text = "The upload needs staff attention, but your recording remains safe on this PC.";
        }
        else if (upload?.IsUploaded == true)
        {
            CompletionStatusDot.Fill = FindBrush("SuccessBrush");
            CompletionHeadlineText.Text = "Race uploaded";
            CompletionStatusText.Text = "You're logged out. Your results may take a moment to appear.";
        }
        else if (upload?.HasRace == true)
        {
            CompletionStatusDot.Fill = FindBrush("WarningBrush");
            CompletionHeadlineText.Text = "Race saved";
            CompletionStatusText.Text = status.State == FenraDexRuntimeState.OfflineUploadPending
                ? "You're logged out locally. Upload and server confirmation will resume when this PC reconnects."
                : "You're logged out. Your race will finish uploading in the background.";
        }
        else
        {
            CompletionStatusDot.Fill = FindBrush("SuccessBrush");
            CompletionHeadlineText.Text = "You're logged out";
            CompletionStatusText.Text = "No race recording was found for this session.";
        }
    }

    /// <summary>
    /// Draws a new QR image only when the URL differs from the one already shown; with no URL, the
    /// previous image stays in place.
    /// </summary>
    private void ApplyPairingCode(FenraDexRuntimeStatus status)
    {
        if (status.PairingUrl is { } url && url != _renderedPairingUrl)
        {
            PairingQrImage.Source = RenderQr(url);
            _renderedPairingUrl = url;
        }

        // Until an expiry time is present, the text says a code is still being created.
        PairingExpiryText.Text = status.PairingExpiresAt is { } expiresAt
            ? $"Refreshes automatically · expires {expiresAt.ToLocalTime():T}"
            : "Creating a secure sign-in code…";
    }
    /// <summary>
    /// Encodes the absolute URL at error-correction level Q and draws it as a PNG at 8 pixels per
    /// module with a quiet zone. OnLoad caching makes EndInit read the whole stream, so disposing
    /// the stream when the method ends is fine. Freezing makes the bitmap read-only and usable from
    /// other threads.
    /// </summary>
    private static BitmapImage RenderQr(Uri url)
    {
        using var generator = new QRCodeGenerator();
        using var data = generator.CreateQrCode(url.AbsoluteUri, QRCodeGenerator.ECCLevel.Q);
        using var code = new PngByteQRCode(data);
        var image = new BitmapImage();
        using var stream = new MemoryStream(code.GetGraphic(8, drawQuietZones: true));
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = stream;
        image.EndInit();
        image.Freeze();
        return image;
    }

    /// <summary>
    /// Pending and Sending are shown as one number, so Pending 3 and Sending 1 read as "4 pending".
    /// The invariant culture keeps number formatting the same on every locale.
    /// </summary>
    private void ApplyCounts(TelemetryStoreCounts counts)
    {
        _counts = counts;
        QueueCountsText.Text = string.Create(
            CultureInfo.InvariantCulture,
            $"Delivery: {counts.Pending + counts.Sending} pending · {counts.Delivered} delivered · {counts.PermanentlyRejected} rejected · {counts.RejectedDatagrams} diagnostic");
    }

    private void ApplyUpdateStatus(ApplicationUpdateStatus status)
    {
        VersionText.Text = $"FenraDex {status.CurrentVersion}";
        ChannelText.Text = $"{status.Channel} channel";
        // The badge, the menu item and its separator share one visibility, shown only when an
        // update is available or ready to restart.
        UpdateAvailableBadge.Visibility = status.State is ApplicationUpdateState.Available or ApplicationUpdateState.ReadyToRestart
            ? Visibility.Visible
            : Visibility.Collapsed;
        UpdateMenuItem.Visibility = UpdateAvailableBadge.Visibility;
        UpdateMenuSeparator.Visibility = UpdateAvailableBadge.Visibility;
        UpdateStatusText.Text = status.State switch
        {
            ApplicationUpdateState.Checking => "Checking for updates…",
            ApplicationUpdateState.Current => "FenraDex is up to date",
            ApplicationUpdateState.Available => $"Version {status.AvailableVersion} is available",
            ApplicationUpdateState.Downloading => "Downloading update…",
            ApplicationUpdateState.ReadyToRestart => "Update ready to install",
            ApplicationUpdateState.Unavailable => "Updates available after installation",
            ApplicationUpdateState.Error => "Could not check for updates",
            _ => "Updates are checked when FenraDex starts"
        };
        // Once a check time exists, the message is placed before it, and a null message becomes
        // empty text in the interpolation.
        UpdateDetailsText.Text = status.LastCheckedAt is { } checkedAt
            ? $"{status.Message} Last checked {checkedAt:g}."
            : status.Message ?? "You can also check manually here.";
        UpdateProgressBar.Visibility = status.State == ApplicationUpdateState.Downloading ? Visibility.Visible : Visibility.Collapsed;
        // No reported progress draws an empty bar.
        UpdateProgressBar.Value = status.DownloadProgress ?? 0;
        // Blocks another check while a check or a download is in progress.
        CheckForUpdatesButton.IsEnabled = status.State is not ApplicationUpdateState.Checking and not ApplicationUpdateState.Downloading;
        InstallUpdateButton.Visibility = status.State is ApplicationUpdateState.Available or ApplicationUpdateState.ReadyToRestart
            ? Visibility.Visible
            : Visibility.Collapsed;
        InstallUpdateButton.Content = status.State == ApplicationUpdateState.ReadyToRestart
            ? "Restart and update"
            : "Download and restart";
        InstallUpdateButton.IsEnabled = !_isBusy && _runtime.CanRestartForUpdate;
    }

    private async void CheckForUpdatesButton_Click(object sender, RoutedEventArgs e) =>
        await _updates.CheckAsync();

    /// <summary>
    /// Refuses to start while the runtime reports it cannot restart. Otherwise it downloads if the
    /// update is only Available, and continues only if the update service then reports
    /// ReadyToRestart. The update is started before the runtime is stopped, and the window then
    /// shuts the application down the same way ExitAsync does.
    /// </summary>
    private async void InstallUpdateButton_Click(object sender, RoutedEventArgs e)
    {
        if (!_runtime.CanRestartForUpdate)
        {
            UpdateDetailsText.Text = "Finish and log out the current player before installing an update.";
            return;
        }

        SetBusy(true);
        try
        {
            if (_updates.Status.State == ApplicationUpdateState.Available)
            {
                await _updates.DownloadAsync();
            }

            // Reads the status again after the download; any state other than ReadyToRestart ends
            // here, and finally clears the busy flag.
            if (_updates.Status.State != ApplicationUpdateState.ReadyToRestart)
            {
                return;
            }

            _updates.BeginApplyAndRestart();
            await _runtime.StopAsync();
            // Set before Shutdown so Window_Closing does not cancel the close and hide the window
            // instead.
            _isExiting = true;
            _trayIcon.Visible = false;
            _trayIcon.Dispose();
            Application.Current.Shutdown();
        }
        catch (Exception exception)
        {
            _lastError = exception.Message;
            UpdateDetailsText.Text = exception.Message;
        }
        finally
        {
            SetBusy(false);
        }
    }

    /// <summary>
    /// Writes the user's choice to the startup registration. A failed write is shown as the last
    /// error, and the checkbox keeps its new state.
    /// </summary>
    private void StartWithWindowsCheckBox_Changed(object sender, RoutedEventArgs e)
    {
        if (_settingStartupPreference || _configuration.StartWithWindowsIsManaged)
        {
            return;
        }

        try
        {
            WindowsStartupRegistration.SetEnabled(StartWithWindowsCheckBox.IsChecked == true);
        }
        catch (Exception exception)
        {
            _lastError = exception.Message;
            DiagnosticErrorText.Text = $"Last error: {exception.Message}";
        }
    }

    /// <summary>
    /// Opens the button's own context menu just below it on a normal click; a button without a menu
    /// does nothing.
    /// </summary>
    private void MenuButton_Click(object sender, RoutedEventArgs e)
    {
        if (MenuButton.ContextMenu is null)
        {
            return;
        }

        MenuButton.ContextMenu.PlacementTarget = MenuButton;
        MenuButton.ContextMenu.Placement = PlacementMode.Bottom;
        MenuButton.ContextMenu.IsOpen = true;
    }

    private void DeviceMenuItem_Click(object sender, RoutedEventArgs e)
    {
        ShowDevicePage();
    }

    /// <summary>
    /// Switches to the device page and then calls OpenFromTray, so the tray menu entry also works
    /// while the window is hidden.
    /// </summary>
    private void ShowDevicePage()
    {
        PlayerPage.Visibility = Visibility.Collapsed;
        DevicePage.Visibility = Visibility.Visible;
        HeaderSubtitle.Text = "DEVICE SETTINGS";
        OpenFromTray();
    }

    private void DeviceBackButton_Click(object sender, RoutedEventArgs e)
    {
        DevicePage.Visibility = Visibility.Collapsed;
        PlayerPage.Visibility = Visibility.Visible;
        HeaderSubtitle.Text = "IT'S TIME TO RACE";
    }

    private void HideMenuItem_Click(object sender, RoutedEventArgs e)
    {
        HideToTray();
    }

    /// <summary>
    /// Copies version, IDs and the current label texts to the clipboard. IDs fall back to a dash
    /// when no status or ID exists yet.
    /// </summary>
    private void CopyDiagnosticsButton_Click(object sender, RoutedEventArgs e)
    {
        Clipboard.SetText(new System.Text.StringBuilder()
            .AppendLine($"FenraDex {_updates.Status.CurrentVersion} ({_updates.Status.Channel})")
            .AppendLine($"Machine: {_status?.MachineLabel ?? "Not enrolled"}")
            .AppendLine($"Machine ID: {_status?.MachineId?.ToString("D") ?? "—"}")
            .AppendLine($"Installation ID: {_status?.DeviceId?.ToString("D") ?? "—"}")
            .AppendLine(LastContactText.Text)
            .AppendLine(ApiOriginText.Text)
            .AppendLine(UdpEndpointText.Text)
            .AppendLine(StorageLocationText.Text)
            .AppendLine(QueueCountsText.Text)
            .AppendLine(DiagnosticErrorText.Text)
            .ToString());
    }
    /// <summary>
    /// While not exiting, the close is cancelled and the window hides, so the close button leaves
    /// the client running in the tray.
    /// </summary>
    private void Window_Closing(object? sender, CancelEventArgs e)
    {
        if (_isExiting)
        {
            return;
        }

        e.Cancel = true;
        HideToTray();
    }

    /// <summary>
    /// The balloon shows for 2500 milliseconds and only on the first hide.
    /// </summary>
    private void HideToTray()
    {
        Hide();
        if (_shownTrayHint)
        {
            return;
        }

        _shownTrayHint = true;
        _trayIcon.ShowBalloonTip(
            2500,
            "FenraDex is still running",
            "Open or exit it from the tray icon.",
            WinForms.ToolTipIcon.Info);
    }

    /// <summary>
    /// A repeat call returns while an exit is in progress. On success the busy state is never
    /// cleared, because the application shuts down. On failure the flags are reset, so the window
    /// works again and a later exit can retry.
    /// </summary>
    private async Task ExitAsync()
    {
        if (_isExiting)
        {
            return;
        }

        _isExiting = true;
        SetBusy(true);
        try
        {
            await _runtime.StopAsync();
            _trayIcon.Visible = false;
            _trayIcon.Dispose();
            Application.Current.Shutdown();
        }
        catch (Exception exception)
        {
            _isExiting = false;
            SetBusy(false);
            MessageBox.Show(exception.Message, "FenraDex", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// Sets the flag and the enabled state of the four action buttons together, so they always
    /// match the busy state.
    /// </summary>
    private void SetBusy(bool busy)
    {
        _isBusy = busy;
        EnrollButton.IsEnabled = !busy;
        LogoutButton.IsEnabled = !busy;
        SignInButton.IsEnabled = !busy && _status?.LogoutPending != true;
        InstallUpdateButton.IsEnabled = !busy && _runtime.CanRestartForUpdate;
    }

    private void HidePlayerPanels()
    {
        InitializingPanel.Visibility = Visibility.Collapsed;
        EnrollmentPanel.Visibility = Visibility.Collapsed;
        WelcomePanel.Visibility = Visibility.Collapsed;
        PairingPanel.Visibility = Visibility.Collapsed;
        PlayerPanel.Visibility = Visibility.Collapsed;
        CompletionPanel.Visibility = Visibility.Collapsed;
        ErrorPanel.Visibility = Visibility.Collapsed;
    }

    private void ShowInputError(string message)
    {
        InputErrorText.Text = message;
        InputErrorText.Visibility = Visibility.Visible;
    }

    private void HideInputError()
    {
        InputErrorText.Text = string.Empty;
        InputErrorText.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// FindResource throws when the key is missing, so each brush key used here must exist in the
    /// window's resources.
    /// </summary>
    private Brush FindBrush(string key) => (Brush)FindResource(key);

    /// <summary>
    /// Queues the action on the Dispatcher and discards the returned operation, so the caller never
    /// waits for it.
    /// </summary>
    private void DispatchToUi(Action action)
    {
        _ = Dispatcher.BeginInvoke(action);
    }

    /// <summary>
    /// With no player the text reflects only a pending logout; with a player it tells recording
    /// apart from simply signed in.
    /// </summary>
    private static string TrayText(FenraDexRuntimeStatus status)
    {
        if (status.PlayerName is null)
        {
            return status.LogoutPending ? "FenraDex — logout pending" : "FenraDex — ready";
        }

        return status.State == FenraDexRuntimeState.Capturing
            ? "FenraDex — recording"
            : "FenraDex — player signed in";
    }

    /// <summary>
    /// Text longer than 63 characters keeps its first 63, so a 70-character string loses its last
    /// 7.
    /// </summary>
    private static string TruncateTrayText(string text) =>
        text.Length <= 63 ? text : text[..63];
}
