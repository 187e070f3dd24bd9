namespace Cafe.F1.Client;

/// <summary>
/// DownloadProgress runs 0 to 100 while an update downloads.
/// </summary>
internal sealed record ApplicationUpdateStatus(
    ApplicationUpdateState State,
    string CurrentVersion,
    string Channel,
    string? AvailableVersion,
    string? Message,
    DateTimeOffset? LastCheckedAt,
    int? DownloadProgress);
