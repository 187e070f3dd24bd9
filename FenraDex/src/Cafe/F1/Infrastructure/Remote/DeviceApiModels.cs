using FenraDex.F1.Generated;

namespace Cafe.F1.Infrastructure.Remote;

/// <summary>
/// The machine's current play session, or null when no player is signed in.
/// </summary>
public sealed record HeartbeatResponseDto(PlaySessionDto? PlaySession);

/// <summary>
/// LogoutRequestedAt is set once the player or the cafe asked for a logout.
/// </summary>
public sealed record PlaySessionDto(Guid Id, string PlayerName, DateTimeOffset? LogoutRequestedAt);

public sealed record CaptureResponseDto(Guid CaptureId, Response264State State);

/// <summary>
/// A failed device call: a non-success answer (StatusCode set), or no answer at all (StatusCode
/// null). IsRevoked marks an unknown or revoked credential.
/// </summary>
public sealed class DeviceApiException : Exception
{
    public DeviceApiException(
        string message,
        int? statusCode = null,
        string? errorCode = null,
        string? reasonPhrase = null,
        Exception? innerException = null)
        : base(message, innerException)
    {
        StatusCode = statusCode;
        ErrorCode = errorCode;
        ReasonPhrase = reasonPhrase;
    }

    public int? StatusCode { get; }

    public string? ErrorCode { get; }

    public string? ReasonPhrase { get; }

    public bool IsRevoked => StatusCode == 401;
}
