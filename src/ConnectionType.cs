/// <summary>
/// Two sources for connection setup: player preferences or the match creator.
/// </summary>
public enum ConnectionType {
	CONNECTION_TYPE_PLAYERPREF, CONNECTION_TYPE_MATCHCREATOR
}
;
