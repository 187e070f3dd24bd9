/*
 * Contract for checking, downloading and applying an update, exposing status both as a property
 * and as a change event.
 */
namespace Cafe.F1.Client;

internal interface IApplicationUpdateService
{
    event EventHandler<ApplicationUpdateStatus>? StatusChanged;

    ApplicationUpdateStatus Status { get; }

    Task CheckAsync(CancellationToken cancellationToken = default);

    Task DownloadAsync(CancellationToken cancellationToken = default);

    void BeginApplyAndRestart();
}
