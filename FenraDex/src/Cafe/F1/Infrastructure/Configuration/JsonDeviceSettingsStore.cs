/*
 * Keeps one device registration as indented JSON with web naming at a single full path. The
 * credential passes through the protector on both save and load, so the file holds only its
 * protected form. LoadAsync returns null when the file is missing and throws InvalidDataException
 * for a null document, empty IDs, a blank label or a blank unprotected credential. SaveAsync
 * writes a temporary file beside the target and moves it over the target, so a failed write leaves
 * the old file in place.
 */
using System.Text.Json;

namespace Cafe.F1.Infrastructure.Configuration;

public sealed class JsonDeviceSettingsStore : IDeviceSettingsStore
{
    private static readonly JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true
    };

    private readonly string _settingsPath;
    private readonly ISecretProtector _protector;

    public JsonDeviceSettingsStore(string settingsPath, ISecretProtector protector)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(settingsPath);
        // Resolved once, so a relative path is fixed against the working directory at construction
        // time.
        _settingsPath = Path.GetFullPath(settingsPath);
        _protector = protector ?? throw new ArgumentNullException(nameof(protector));
    }

    public async Task<DeviceRegistration?> LoadAsync(CancellationToken cancellationToken = default)
    {
        if (!File.Exists(_settingsPath))
        {
            return null;
        }

        await using var stream = new FileStream(
            _settingsPath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read,
            bufferSize: 4096,
            options: FileOptions.SequentialScan | FileOptions.Asynchronous);
        // A document that is the JSON literal null deserializes to null and is rejected here.
        var stored = await JsonSerializer.DeserializeAsync<StoredDeviceRegistration>(
                stream,
                SerializerOptions,
                cancellationToken)
            .ConfigureAwait(false)
            ?? throw new InvalidDataException("The device registration file is empty.");

        if (stored.DeviceId == Guid.Empty ||
            stored.MachineId == Guid.Empty ||
            string.IsNullOrWhiteSpace(stored.MachineLabel))
        {
            throw new InvalidDataException("The saved device registration is incomplete.");
        }

        // Any exception from the protector propagates to the caller unchanged.
        var credential = _protector.Unprotect(stored.ProtectedCredential);
        if (string.IsNullOrWhiteSpace(credential))
        {
            throw new InvalidDataException("The saved device credential is empty.");
        }

        return new DeviceRegistration(
            stored.DeviceId,
            stored.MachineId,
            stored.MachineLabel,
            credential,
            stored.LogoutPending);
    }

    public async Task SaveAsync(DeviceRegistration registration, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(registration);
        if (registration.DeviceId == Guid.Empty || registration.MachineId == Guid.Empty)
        {
            throw new ArgumentException("Device and machine IDs are required.", nameof(registration));
        }

        ArgumentException.ThrowIfNullOrWhiteSpace(registration.MachineLabel);
        ArgumentException.ThrowIfNullOrWhiteSpace(registration.Credential);

        // GetDirectoryName returns null for a root path, which has no place for a temporary file.
        var directory = Path.GetDirectoryName(_settingsPath)
            ?? throw new InvalidOperationException("The settings path must have a parent directory.");
        Directory.CreateDirectory(directory);

        // The random suffix keeps concurrent saves apart, and CreateNew fails rather than reuse an
        // existing file.
        var temporaryPath = Path.Combine(
            directory,
            $".{Path.GetFileName(_settingsPath)}.{Guid.NewGuid():N}.tmp");
        try
        {
            await using (var stream = new FileStream(
                             temporaryPath,
                             FileMode.CreateNew,
                             FileAccess.Write,
                             FileShare.None,
                             bufferSize: 4096,
                             options: FileOptions.WriteThrough | FileOptions.Asynchronous))
            {
                // The label is trimmed on save, so a later load returns the trimmed label.
                await JsonSerializer.SerializeAsync(
                        stream,
                        new StoredDeviceRegistration(
                            registration.DeviceId,
                            registration.MachineId,
                            registration.MachineLabel.Trim(),
                            _protector.Protect(registration.Credential),
                            registration.LogoutPending),
                        SerializerOptions,
                        cancellationToken)
                    .ConfigureAwait(false);
                await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
            }

            // Placing the temporary file in the target's own directory makes this a replacement
            // within one volume.
            File.Move(temporaryPath, _settingsPath, overwrite: true);
        }
        finally
        {
            // After a successful move the temporary file is gone, so this removes only leftovers
            // of a failed attempt.
            if (File.Exists(temporaryPath))
            {
                File.Delete(temporaryPath);
            }
        }
    }

    public Task ClearAsync(CancellationToken cancellationToken = default)
    {
        // Runs synchronously; cancellation is checked once before deleting, and a missing file is
        // not an error.
        cancellationToken.ThrowIfCancellationRequested();
        if (File.Exists(_settingsPath))
        {
            File.Delete(_settingsPath);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// On-disk shape, holding the protected credential instead of the plain one.
    /// </summary>
    private sealed record StoredDeviceRegistration(
        Guid DeviceId,
        Guid MachineId,
        string MachineLabel,
        string ProtectedCredential,
        bool LogoutPending);
}
