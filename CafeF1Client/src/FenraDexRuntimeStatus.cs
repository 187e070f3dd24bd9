/*
 * One immutable record holding a runtime snapshot: state, message, machine and player identity,
 * pairing details, upload summary, last server contact, and UDP packet counts.
 */
using System;
using Cafe.F1.Infrastructure.Storage;

namespace Cafe.F1.Client;

/// <summary>
/// The identity, session, capture and pairing fields are nullable, so a snapshot can be built
/// before those values exist.
/// </summary>
internal sealed record FenraDexRuntimeStatus(
    FenraDexRuntimeState State,
    string Message,
    string MachineLabel,
    Guid? MachineId,
    Guid? DeviceId,
    string PlayerName,
    Guid? PlaySessionId,
    Guid? CaptureId,
    Uri? PairingUrl,
    DateTimeOffset? PairingExpiresAt,
    bool PairingRequested,
    bool LogoutPending,
    bool ShowingCompletion,
    PlaySessionUploadSummary Upload,
    DateTimeOffset? LastServerContactAt,
    long DatagramsReceived,
    DateTimeOffset? LastPacketAt,
    int UdpPort);
