using UnityEngine;

/// <summary>
/// Puts this client in the match's room, then spawns the ball, the local player and the bots there.
/// </summary>
public class PhotonNetworkManager : Photon.MonoBehaviour {

	string roomName;

	public void startNetworkMatch(string room) {
		roomName = room;
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	public void startOfflineMatch(string room) {
		roomName = room;
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom(room);
	}

	void OnJoinedLobby() {
		PhotonNetwork.JoinRoom(roomName, true);
	}

	/// <summary>
	/// Only the master spawns the ball and the bots; every client spawns its own player.
	/// </summary>
	void OnJoinedRoom() {
		MatchController match = MatchController.instance;
		if (PhotonNetwork.isMasterClient) {
			match.setBall(PhotonNetwork.Instantiate("Ball", match.ballContainer.transform.position, Quaternion.identity, 0, null));
		}
		spawnPlayer(MatchController.getTeam(match.matchProperties.PLAYER_TEAM).team, PlayerType.TYPE_CONTROLLED, match.playerProperties.PLAYER_NAME, match.playerProperties.PLAYER_ID);
		if (PhotonNetwork.isMasterClient) {
			spawnBots(Team.TEAM_LOCAL, match.matchProperties.LOCAL_TEAM_BOTS);
			spawnBots(Team.TEAM_VISITING, match.matchProperties.VISITING_TEAM_BOTS);
		}
	}

	void spawnBots(Team team, int count) {
		for (int i = 1; i <= count; i++) {
			spawnPlayer(team, PlayerType.TYPE_BOT, "BOT_" + team + "_" + i, "BOT_" + team + "_" + i);
		}
	}

	/// <summary>
	/// The player starts on the next kickoff position of its team, which its receiver then takes.
	/// </summary>
	void spawnPlayer(Team team, PlayerType type, string playerName, string playerID) {
		Vector3 position = MatchController.getTeam(team).availablePositions[0].position;
		PhotonNetwork.Instantiate("Player", position, Quaternion.identity, 0, MatchController.getPlayerData(team, type, playerName, playerID));
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player) {
		MatchController.instance.excludePlayerFromMatch(player.name);
	}
}
