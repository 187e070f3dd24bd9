/*
 * Names the runtime states, from initializing through capture and upload to stopped.
 */
namespace Cafe.F1.Client;

internal enum FenraDexRuntimeState
{
    Initializing,
    Unenrolled,
    Ready,
    Paired,
    Capturing,
    OfflineUploadPending,
    Revoked,
    Error,
    Stopping,
    Stopped
}
