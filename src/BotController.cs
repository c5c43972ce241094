/*
 * Drives a computer-controlled player toward its current target every frame and picks random
 * shooting spots. Start switches the object to AI control by enabling its RAIN rig, setting a mass
 * of 75 without gravity and removing its ConfigurableJoint.
 */
using UnityEngine;
using System.Collections.Generic;
using RAIN.Core;

public class BotController : MonoBehaviour {

	public List<GameObject> LocalShootPositions;
	public List<GameObject> VisitingShootPositions;
	public GameObject target;
	PlayerController controller;

	// Use this for initialization
	void Start () 
	{
		controller = GetComponent<PlayerController>();
		AIRig rig = AIRig.FindRig (this.gameObject);
		rig.enabled = true;
		Rigidbody r = GetComponent<Rigidbody> ();
		r.mass = 75f;
		r.useGravity = false;
		Destroy (GetComponent<ConfigurableJoint> ());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (MatchController.instance.status == MatchStatus.MATCH_WAITING_FOR_KICKOFF
		    && controller.status == PlayerStatus.STATUS_COMPUTER_CONTROLLED)
		{
			// While the match waits for kickoff, computer-controlled players are sent back to
			// their initial positions.
			controller.status = PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION;
		}

		if (target != null) {
			controller.goToTarget (target);

		} else {
			controller.playerAction = PlayerAction.PLAYER_IDLE;
		}
	}

	public void setTarget(GameObject newTarget)
	{
		target = newTarget;
	}

	public GameObject getShootPosition()
	{
		GameObject shootPosition = null;
		List<GameObject> positions;
		if (controller.team.team == Team.TEAM_LOCAL) {
			positions = LocalShootPositions;
		} else {
			positions = VisitingShootPositions;

		}

		while (shootPosition == null) {
			// Range(0,5) yields 0 to 4, so each list needs at least five entries; null entries are
			// redrawn until a filled one comes up.
			int index = Random.Range(0,5);
			shootPosition = positions[index];
		}
		PreferencesController.log( "Bot Target Shoot Position: " + shootPosition.name );

		return shootPosition;
	}

}
