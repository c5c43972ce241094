/*
 * When the ball enters this trigger, makes the box collider solid and puts the linked goalkeeper
 * into actionToPerform, such as a jump.
 */
using UnityEngine;

public class GoalKeeperSensor : MonoBehaviour {

    public GoalKeeperAction actionToPerform;
    public GoalKeeperController goalKeeper;

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag == "Ball") {
            GetComponent<BoxCollider>().isTrigger   = false;
            Debug.Log("JUMP COLLISION");
            goalKeeper.setAction(actionToPerform);
        }
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

	}
}
