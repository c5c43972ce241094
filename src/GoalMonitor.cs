/*
 * Reports a goal to MatchController when the ball enters this trigger, unless its current owner is
 * tagged GoalKeeper; a ball with no owner always counts.
 */
using UnityEngine;

public class GoalMonitor : MonoBehaviour {

	public GameObject gameManager;
	public TeamManager teamObj;

	public bool ON	= true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setActive(bool active) {
		this.ON	= active;
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "Ball") {
			GameObject obj			= collider.gameObject;
			if(obj.GetComponent<BallController>().playerOwner != null) {
				if (obj.GetComponent<BallController>().playerOwner.tag != "GoalKeeper") {
					goal(obj);
				}
			} else {
				goal(obj);
			}
		}
	}

	void goal(GameObject ball) {
		// Cuts the ball to a tenth of its speed, e.g. 50 becomes 5.
		ball.rigidbody.velocity		= ball.rigidbody.velocity * 0.1f ;
		MatchController.instance.goalAction(this);
		Debug.Log("[SENSOR] GOAL IN TEAM: " + teamObj.shortName);
	}
}
