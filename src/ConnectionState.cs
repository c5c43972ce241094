/// <summary>The state of a connection.</summary>
public enum ConnectionState
{
    /// <summary>The connection is unavailable.</summary>
    Disconnected,

    /// <summary>The client is attempting to make a connection.</summary>
    Connecting,

    /// <summary>The client is connected to a server.</summary>
    Connected,

    /// <summary>The client is disconnecting from a server.</summary>
    Disconnecting,

    /// <summary>
    /// Added after the four documented states, so its value is 4.
    /// </summary>
    InitializingApplication
}
