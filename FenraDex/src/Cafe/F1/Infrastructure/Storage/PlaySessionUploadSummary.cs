namespace Cafe.F1.Infrastructure.Storage;

/// <summary>
/// Upload progress of the race captures recorded during one play session.
/// </summary>
public sealed record PlaySessionUploadSummary(
    int Captures,
    int OpenCaptures,
    int UnfinishedCaptures,
    int CompletedCaptures,
    int PendingFragments,
    int UndeliveredChunks,
    int RejectedRaceChunks)
{
    public bool HasRace => Captures > 0;

    public bool IsUploaded => HasRace && CompletedCaptures == Captures;
}
