/*
 * A RAIN action that turns the "TargetName" memory string into the bot's target object. "Ball"
 * means the match ball and "none" clears the target. Any other name is looked up in the scene.
 */
using RAIN;
using RAIN.Action;

using UnityEngine;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Animation;
using RAIN.Representation;
using RAIN.Serialization;
using RAIN.Navigation;
using RAIN.Perception;
using RAIN.Perception.Sensors;
using RAIN.Belief;
using RAIN.Minds;
using RAIN.Memory;
using RAIN.Motor;

[RAINAction]
public class BotMovement : RAINAction
{
	public BotMovement()
	{
		actionName = "BotMovement";
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override ActionResult Execute(RAIN.Core.AI ai)
	{
		string targetName = ai.WorkingMemory.GetItem<string>("TargetName");
		Debug.Log ("Current target object: " + targetName);
		/* Ball */
		switch (targetName) {
		case "Ball":
			ai.Body.GetComponent<BotController>().setTarget(MatchController.instance.ballObject);
			break;
		case "none":
			ai.Body.GetComponent<BotController> ().setTarget(null);
			break;
		default:
			/* Named object (including Shoot positions)*/
			ai.Body.GetComponent<BotController>().setTarget(GameObject.Find(targetName));
			break;
		}
		
		return ActionResult.SUCCESS; 
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
