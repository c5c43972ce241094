/*
 * A RAIN action that writes "Node Debug" to the Unity log and always succeeds, so placing it in a
 * behaviour tree shows when that point is reached.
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
public class DebugNode : RAINAction
{
	public DebugNode()
	{
		actionName = "DebugNode";
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override ActionResult Execute(RAIN.Core.AI ai)
	{
		Debug.Log("Node Debug");
		return ActionResult.SUCCESS; 
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
