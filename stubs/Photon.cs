// Stand-in for Photon PUN (the game's server, not rebuilt): one room on this machine with this
// client as its master. RPCs run at once on the view's own object; callbacks go to every script.
// The host can let another client join with a player (isMine false here) and leave.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public static class StatusCode
	{
		public const int ExceptionOnConnect = 1, SecurityExceptionOnConnect = 2, TimeoutDisconnect = 3, InternalReceiveException = 4,
			DisconnectByServer = 5, DisconnectByServerLogic = 6, DisconnectByServerUserLimit = 7, Exception = 8;
	}

	public static class ErrorCode
	{
		public const int InvalidRegion = 9, MaxCcuReached = 10;
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public class PhotonPlayer
{
	public string name;
	public PhotonPlayer(string name) { this.name = name; }
}

public class PhotonMessageInfo { }

public class PhotonView : MonoBehaviour
{
	public int viewID;
	/// <summary>The client that instantiated it; a scene object (none) belongs to the master.</summary>
	public PhotonPlayer owner;
	public object[] instantiationData;

	public bool isMine { get { return owner == null || owner == PhotonNetwork.player; } }

	/// <summary>Calls the [RPC] methods of that name on every script of this object, at once.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
		{
			System.Reflection.MethodInfo method = Engine.FindMethod(script.GetType(), methodName, parameters.Length);
			if (method != null && method.IsDefined(typeof(RPC), false)) Engine.Send(script, methodName, parameters);
		}
	}
}

public static class PhotonNetwork
{
	public static bool offlineMode, connected, inRoom;
	public static PhotonPlayer player = new PhotonPlayer("");
	public static readonly List<PhotonPlayer> otherPlayers = new List<PhotonPlayer>();
	static int lastViewID;

	public static bool isMasterClient { get { return true; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		connected = true;
		Engine.Broadcast("OnConnectedToPhoton");
		Engine.Broadcast("OnJoinedLobby");
		return true;
	}

	public static bool JoinRoom(string roomName, bool createIfNotExists)
	{
		inRoom = true;
		Engine.Broadcast("OnJoinedRoom");
		return true;
	}

	public static bool CreateRoom(string roomName)
	{
		inRoom = true;
		Engine.Broadcast("OnCreatedRoom");
		Engine.Broadcast("OnJoinedRoom");
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Spawn(player, prefabName, position, rotation, data);
	}

	public static void LeaveRoom()
	{
		inRoom = false;
		Engine.Broadcast("OnLeftRoom");
	}

	public static void Disconnect()
	{
		connected = false;
		Engine.Broadcast("OnDisconnectedFromPhoton");
	}

	/// <summary>Host: another client joins the room and instantiates its player there.</summary>
	public static GameObject OtherClientJoins(string playerName, string prefabName, Vector3 position, object[] data)
	{
		PhotonPlayer other = new PhotonPlayer(playerName);
		otherPlayers.Add(other);
		Engine.Broadcast("OnPhotonPlayerConnected", other);
		return Spawn(other, prefabName, position, Quaternion.identity, data);
	}

	/// <summary>Host: that client leaves; its objects go with it.</summary>
	public static void OtherClientLeaves(string playerName)
	{
		PhotonPlayer other = otherPlayers.FirstOrDefault(p => p.name == playerName);
		if (other == null) return;
		otherPlayers.Remove(other);
		Engine.Broadcast("OnPhotonPlayerDisconnected", other);
		foreach (PhotonView view in Engine.objects.Select(o => o.GetComponent<PhotonView>()).Where(v => v != null && v.owner == other).ToList())
			Object.Destroy(view.gameObject);
	}

	/// <summary>The prefab that the host registered, then OnPhotonInstantiate on its scripts before their Start.</summary>
	static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		GameObject obj = Resources.prefabs[prefabName]();
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		PhotonView view = obj.GetComponent<PhotonView>();
		view.viewID = ++lastViewID;
		view.owner = owner;
		view.instantiationData = data;
		foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>())
			Engine.Send(script, "OnPhotonInstantiate", new PhotonMessageInfo());
		return obj;
	}
}
