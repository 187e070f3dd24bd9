/*
 * Immutable record of five integer counts, compared by value like any record.
 */
namespace Cafe.F1.Infrastructure.Upload;

public sealed record RaceUploadCycleResult(
    int CapturesRegistered,
    int ChunksDelivered,
    int CapturesCompleted,
    int Retried,
    int Rejected);
