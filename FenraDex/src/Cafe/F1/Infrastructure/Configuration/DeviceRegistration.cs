namespace Cafe.F1.Infrastructure.Configuration;

/// <summary>
/// The enrolled identity of this installation; LogoutPending stays set until the server has
/// acknowledged the last player's logout.
/// </summary>
public sealed record DeviceRegistration(
    Guid DeviceId,
    Guid MachineId,
    string MachineLabel,
    string Credential,
    bool LogoutPending);
