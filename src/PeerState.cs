/// <summary>
/// Simplified connection state values, supposed to be used in C# only. Don't mix it with the states used in PUN's states.
/// </summary>
public enum PeerState
{
    /// <summary>
    /// Values follow member order, so inserting a state renumbers every state after it.
    /// </summary>
    Uninitialized,
    // ---
    PeerCreated,
    Connecting,
    Connected, // this client is connected to the photon cloud
    Queued,
    Authenticated,
    JoinedLobby,
    DisconnectingFromMasterserver,
    ConnectingToGameserver,
    ConnectedToGameserver,
    Joining,
    Joined,
    Leaving,
    DisconnectingFromGameserver,
    ConnectingToMasterserver,
    ConnectedComingFromGameserver,
    QueuedComingFromGameserver,
    Disconnecting, // the client is sending a "disconnect" operation to a server (is followed by specific disconnect events or state)
    Disconnected, // the connection is down or was closed
    ConnectedToMaster
}
