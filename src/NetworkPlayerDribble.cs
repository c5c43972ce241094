/*
 * Lets a player's trigger claim the ball during a match by asking the ball for ownership, then
 * handing it to the player and pausing detection until another owner takes it.
 */
using UnityEngine;

public class NetworkPlayerDribble : MonoBehaviour {

	public GameObject playerObj;

	private BallController ballController;
	public bool collisionDetectorOn = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Detection re-arms only after a ball has been cached; before the first claim,
		// ballController stays null.
		if (ballController != null && ballController.playerOwner != playerObj) {
			collisionDetectorOn = true;
		}
	}

	void OnTriggerEnter(Collider collider){

		if (collisionDetectorOn) {
			if (collider.tag == "Ball" && MatchController.instance.status == MatchStatus.MATCH_PLAYING && collisionDetectorOn) {
				if (collider.gameObject.GetComponent<BallController> ().requestSetOwner (playerObj)) {
					playerObj.GetComponent<PlayerController> ().ballController = collider.gameObject.GetComponent<BallController> ();
					collisionDetectorOn = false;

					if (ballController == null) {
						ballController = collider.gameObject.GetComponent<BallController> ();
					}
				}
			}
		}
	}
}
