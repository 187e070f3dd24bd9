/*
 * Names the stages and failure outcomes an application update can report.
 */
namespace Cafe.F1.Client;

internal enum ApplicationUpdateState
{
    Idle,
    Checking,
    Current,
    Available,
    Downloading,
    ReadyToRestart,
    Unavailable,
    Error
}
