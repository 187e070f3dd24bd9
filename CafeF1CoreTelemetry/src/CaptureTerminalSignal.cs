namespace Cafe.F1.Core.Telemetry;

/// <summary>
/// Signals why a capture stopped receiving live UDP.
/// </summary>
public enum CaptureTerminalSignal {
    /// <summary>The current session has finished.</summary>
    SessionEnded,
    /// <summary>A new session was observed after another one.</summary>
    SessionChanged,
    /// <summary>An external action requested the capture stop (e.g. user signed out).</summary>
    Logout,
    /// <summary>Any other reason.</summary>
    Interrupted,
}
