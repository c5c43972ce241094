/*
 * A RAIN action that stores the name of a randomly chosen shooting position as the bot's
 * "TargetName", for BotMovement to resolve on its next run.
 */
using UnityEngine;
using RAIN.Action;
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
public class BotSearchShootPosition : RAINAction
{
	public BotSearchShootPosition()
	{
		actionName = "BotSearchShootPosition";
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override ActionResult Execute(RAIN.Core.AI ai)
	{
		// Clearing first means "none" stays in memory if choosing a position throws.
		ai.WorkingMemory.SetItem<string> ("TargetName", "none");
		ai.WorkingMemory.SetItem<string> ("TargetName",
		 ai.Body.GetComponent<BotController> ().getShootPosition().name);
		return ActionResult.SUCCESS; 
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
