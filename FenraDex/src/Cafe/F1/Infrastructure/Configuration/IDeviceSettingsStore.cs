/*
 * Contracts for loading, saving and clearing a stored device registration, and for turning a
 * credential into a protected string and back.
 */
namespace Cafe.F1.Infrastructure.Configuration;

public interface IDeviceSettingsStore
{
    Task<DeviceRegistration?> LoadAsync(
        CancellationToken cancellationToken = default);

    Task SaveAsync(
        DeviceRegistration registration,
        CancellationToken cancellationToken = default);

    Task ClearAsync(CancellationToken cancellationToken = default);
}

public interface ISecretProtector
{
    string Protect(string plaintext);

    string Unprotect(string protectedValue);
}
