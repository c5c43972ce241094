/*
 * Tracks which player owns the networked ball and moves the ball with that owner each frame: a
 * goalkeeper holds it in the right hand, while a player pushes it ahead while dribbling. Ownership
 * changes go through the setPlayerOwner RPC sent to all clients. getGoalOwner reads the two-deep
 * owner history that this RPC keeps. Physics runs only on the master client, since other clients
 * drop the ball's rigidbody and collider when it is instantiated.
 */
using UnityEngine;
using System.Collections;

public class BallController : Photon.MonoBehaviour {

	public GameObject playerOwner = null;
	public GameObject previousOwnerLevel1 = null;
	public GameObject previousOwnerLevel2 = null;
	public float dribbleFactorFromPlayer = 0.07f;
	public float dribbleFactorFromField = 0.27f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (playerOwner != null)
		{
			if (playerOwner.tag == "GoalKeeper") {
				hold ();
			}
			if (playerOwner.tag == "Player") {
				dribble();
			}
		}

	}

	/* Ball ownership (hability to dribble) can be set only by RPC */
	public bool requestSetOwner(GameObject ownerCandidate)
	{
		if (playerOwner != null) {
			if (playerOwner.tag == "GoalKeeper") {
				// A goalkeeper's hold cannot be taken over, so the request fails and no RPC is
				// sent.
				return false;
			} 
			if (playerOwner.tag == "Player"){
				// release sends its own empty-name RPC, so taking the ball from a player issues
				// two setPlayerOwner calls, the second naming the candidate.
				release();
			}
		}

		photonView.RPC ("setPlayerOwner", PhotonTargets.All, ownerCandidate.name);
		return true;

	}

	/// <summary>
	/// An empty name is no owner. The history moves first, so that getGoalOwner credits the last
	/// player who had the ball.
	/// </summary>
	[RPC]
	void setPlayerOwner(string ownerName)
	{
		GameObject newOwner = (ownerName == string.Empty) ? null : GameObject.Find(ownerName);
		savePreviousOwners();
		// onBallSteal runs before playerOwnerSet, so it still sees the old owner when comparing
		// teams.
		onBallSteal(newOwner);
		playerOwnerSet(newOwner);
	}

	public void playerOwnerSet(GameObject newOwner)
	{
		playerOwner = newOwner;
		if (playerOwner != null) { 
			PreferencesController.log("[BALL] owner: " + playerOwner.name);
		}
	}

	private void dribble()
	{
		// transform.forward and up are unit vectors, so with 0.07 and 0.27 the ball sits about
		// 14.3 units ahead of the owner and about 3.7 units above.
		transform.position = playerOwner.transform.position + ( playerOwner.transform.forward / dribbleFactorFromPlayer ) + ( playerOwner.transform.up / dribbleFactorFromField );
		transform.Rotate (playerOwner.transform.right, playerOwner.GetComponent<PlayerController>().playerVelocity.magnitude );
		playerOwner.GetComponent<PlayerController>().setDribbling(true);
	}

	private void hold()
	{
		transform.position = playerOwner.GetComponent<GoalKeeperController> ().rightHand.position;
		transform.rotation = playerOwner.GetComponent<GoalKeeperController> ().rightHand.rotation;
	}

	/* Ball Owner can voluntarilly drop the ball without shooting */
	public void drop()
	{
		if (playerOwner != null) {
			photonView.RPC ("setPlayerOwner", PhotonTargets.All, string.Empty);
		}

	}

	private void release()
	{
		playerOwner.GetComponent<PlayerController>().setDribbling(false);
		playerOwner.GetComponent<PlayerController>().playerAction = PlayerAction.PLAYER_IDLE;
		playerOwner.GetComponent<PlayerController>().playerDribble.collisionDetectorOn = true;
		photonView.RPC ("setPlayerOwner", PhotonTargets.All, string.Empty);
	}

	public void shoot(float power)
	{
		if (playerOwner != null) {
			// Power scales only the horizontal x and z parts; the upward force stays 5 whatever
			// the power.
			GetComponent<Rigidbody>().AddForce( playerOwner.transform.forward.x * power, 5f, playerOwner.transform.forward.z * power );
			UnityEngine.Debug.Log ("[BALL] shoot power:" + power );
			release ();
		}
	}

	private void setRemoteMode(bool enabled)
	{
		GetComponent<SphereCollider>().enabled = !enabled;
		GetComponent<DontGoThroughThings>().enabled = !enabled;
		if (enabled) {
			UnityEngine.Object.Destroy(GetComponent<Rigidbody>());
		}
	}

	void OnPhotonInstantiate(PhotonMessageInfo info)
	{ 
		if (PhotonNetwork.isMasterClient)
		{
			setRemoteMode(false);
		}else
		{
			setRemoteMode(true);
			
		}
	}
	
	public GameObject getGoalOwner()
	{
		System.Collections.ArrayList list = new System.Collections.ArrayList (3);
		list.Add (playerOwner);
		list.Add (previousOwnerLevel1);
		list.Add (previousOwnerLevel2);

		int idx = 0;
		GameObject owner = null;
		GameObject candidate = null;
		// Walks the current owner, then the previous one, then the one before, skipping empty
		// slots and goalkeepers; with no owner, a goalkeeper before it and a player before that,
		// the player is returned.
		while (owner == null){
			try{
				candidate = (GameObject) list[idx];

			}catch(System.Exception){
				// Running past the third slot throws an index error, which ends the walk with no
				// owner.
				return null;
			}

			if (candidate == null) {
				idx ++;
			}else if (candidate.tag.Equals("GoalKeeper")) {
				idx ++;
			} else {
				owner = candidate;
			}
		}
		return owner;
	}

	public void savePreviousOwners()
	{
		previousOwnerLevel2 = previousOwnerLevel1;
		previousOwnerLevel1 = playerOwner;
	}

	public void onBallSteal(GameObject stealerPlayer)
	{
		if (playerOwner != null && stealerPlayer != null) {
			PreferencesController.log("[BALL OWNER] change to: " + stealerPlayer.name);
			if (playerOwner.tag == "Player" && playerOwner.GetComponent<PlayerController>().team.team != stealerPlayer.GetComponent<PlayerController>().team.team)
			{
				GameController.instance.GetComponent<AudioController>().play(AudioFile.AUDIO_PEOPLE_CHEERS_SHORT);
			}
		}
	}
}
