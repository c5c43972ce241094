using ExitGames.Client.Photon;

/// <summary>Lists causes for disconnect.</summary>
public enum DisconnectCause
{
        /// <summary>Connection could not be established (in the first place).</summary>
    ExceptionOnConnect = StatusCode.ExceptionOnConnect,

        /// <summary>For WebGL SecurityExceptions can happen if Unity's policy is not being met.</summary>
    SecurityExceptionOnConnect = StatusCode.SecurityExceptionOnConnect,

        /// <summary>The server ran into timeout while trying to establish a connection.</summary>
        /// <remarks>
        /// The client library can disconnect if there is no reply to the "resends" because the
        /// UDP connection needs those in regular intervals.
        /// Increasing "sent count" and/or "sent interval" can help override these timeouts.
        ///
        /// Disconnect due to Timeout can be caused by repeated lost datagrams (resends) or if the
        /// server does not respond because of immense load.
        /// If a client has no connection, the server won't know. The server keeps the room (if any)
        /// open until "playerTTL" is reached. This gives the client time to reconnect.
        ///
        /// If the client has a connection, the server is informed about loss of connection by UDP.
        /// In that case, the server will remove the player from the room after "emptyRoomTTL".
        /// </remarks>
    [System.Obsolete("Replaced by clearer: DisconnectByClientTimeout")]
    TimeoutDisconnect = StatusCode.TimeoutDisconnect,
    /// <summary>
    /// Shares its value with the obsolete TimeoutDisconnect, so the two compare equal and either
    /// name may be printed.
    /// </summary>
    DisconnectByClientTimeout = StatusCode.TimeoutDisconnect,

        /// <summary>Exception in the receive-loop. Possibly related to network issues on sender's side.</summary>
    InternalReceiveException = StatusCode.InternalReceiveException,

        /// <summary>Server actively disconnected this client (e.g. due to server logic or load management). This is not an exception.</summary>
        /// <remarks>
        /// If client was detected to time out by the server earlier, that cause is used instead.
        /// </remarks>
    [System.Obsolete("Replaced by clearer: DisconnectByServerTimeout")]
    DisconnectByServer = StatusCode.DisconnectByServer,
    /// <summary>
    /// Shares its value with the obsolete DisconnectByServer, so checks on either name match the
    /// same cause.
    /// </summary>
    DisconnectByServerTimeout = StatusCode.DisconnectByServer,

        /// <summary>Server actively disconnected this client due to server logic.</summary>
    DisconnectByServerLogic = StatusCode.DisconnectByServerLogic,
    DisconnectByServerUserLimit = StatusCode.DisconnectByServerUserLimit,

    Exception = StatusCode.Exception,
    /// <summary>
    /// These two take ErrorCode values while the rest use StatusCode. If the numbers overlapped,
    /// distinct causes would compare equal.
    /// </summary>
    InvalidRegion = ErrorCode.InvalidRegion,
    MaxCcuReached = ErrorCode.MaxCcuReached,
}
