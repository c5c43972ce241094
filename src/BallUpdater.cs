/*
 * A RAIN behaviour-tree action that sets the bot's "BotMode" memory item from the match status and
 * from who has the ball. Start caches the bot's team and the match ball. Every Execute writes one
 * mode as a string and succeeds.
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
public class BallUpdater : RAINAction
{
	BallController ball;
	Team myTeam;

	public BallUpdater()
	{
		actionName = "BallUpdater";
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
		myTeam = ai.Body.GetComponent<PlayerController> ().team.team;
		ball = MatchController.instance.ballObject.GetComponent<BallController> ();
	}
	
	public override ActionResult Execute(RAIN.Core.AI ai)
	{
		if (MatchController.instance.status == MatchStatus.MATCH_PLAYING) {
			/* If the ball has owner */
			if (ball.playerOwner != null) {
				/* If the ball owner is Me */
				if (ball.playerOwner.name == ai.Body.name) {
					ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.OFFENSIVE.ToString() );
			
				} else if (ball.playerOwner.GetComponent<PlayerController>() != null){
					if (ball.playerOwner.GetComponent<PlayerController>().team.team == myTeam) {
						ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.JOIN_OFFENSIVE.ToString() );
				
					} else {
						ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.DEFENSIVE.ToString() );
				
					}
			
				} else {
					ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.IDLE.ToString() );
			
				}
		
				/* Ball has no owner */
			} else {
				// A loose ball during play sends the bot SEARCHING; any other match status gives
				// IDLE.
				ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.SEARCHING.ToString() );
		
			}
		} else {
			ai.WorkingMemory.GetItem("BotMode").SetValue<string> ( BotMode.IDLE.ToString() );

		}
		
		return ActionResult.SUCCESS; 
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
