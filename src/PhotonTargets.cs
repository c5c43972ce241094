/*
 * Recipients for Photon RPCs; PlayerController sends all of its RPCs with All.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public enum PhotonTargets {
		All, Others, MasterClient, AllBuffered, OthersBuffered
}
