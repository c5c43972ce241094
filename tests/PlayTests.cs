/*
 * Drives a running match with input commands and direct calls on the ball and match controllers,
 * then checks the result after a set number of frames. It covers moving, dribbling, charged shots
 * and passes, goals and own goals, the goal limit, the goalkeeper's catch, throw and dive, bot
 * modes, and how ball ownership travels by object name. Most tests start from Kickoff, so the
 * match is already playing; "frames N" runs N engine frames.
 */
using System.Linq;
using RAIN.Core;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void PlayerRunsTakesTheBallAndShootsACharge()
	{
		Play play = new Play().Kickoff();
		Vector3 start = play.me.transform.position;
		// Holding the horizontal axis for ten frames moves the player more than 20 units along x,
		// while z stays equal to one decimal place.
		play.Do("axis Horizontal 1", "frames 10");
		Assert.True(play.me.transform.position.x > start.x + 20);
		Assert.Equal(start.z, play.me.transform.position.z, 1);
		// Twenty more frames bring the player onto the ball, which makes it the owner and starts
		// the dribble.
		play.Do("frames 20");
		Assert.Same(play.me, play.ballController.playerOwner);
		Assert.True(play.controller.dribbling);

		// The control key is held for 32 frames in all, which charges the shot to a power of 1.
		play.Do("axis Horizontal 0", "key LeftControl down", "frames 2", "frames 30");
		Assert.Equal(1, play.controller.shootPower);
		// Releasing the key shoots: twelve frames later the ball is free and flies along x faster
		// than 500.
		play.Do("key LeftControl up", "frames 12");
		Assert.Null(play.ballController.playerOwner);
		Assert.False(play.controller.dribbling);
		Assert.True(play.ball.rigidbody.velocity.x > 500);

		// With no owner a shot pushes nothing.
		Vector3 velocity = play.ball.rigidbody.velocity;
		// shoot with no owner leaves the velocity exactly as it was.
		play.ballController.shoot(30000);
		Assert.Equal(velocity, play.ball.rigidbody.velocity);
	}

	[Fact]
	public void JoystickCountsOnlyWithoutKeysAndPassGoesToTheTeammateFaced()
	{
		// Bea joins the local team, so she is a teammate to pass to.
		Play play = new Play().Do("frames 1", "join Bea TEAM_LOCAL").Kickoff();
		Vector3 start = play.me.transform.position;
		// A stick value of 50 becomes a y input of 0.5.
		play.Do("stick 0 50", "frames 5");
		Assert.Equal(0.5f, play.scene.game.yInput);
		Assert.True(play.me.transform.position.z > start.z + 5);
		// The keyboard axis wins while the stick is still held at 50, giving -1; with both
		// released the input is 0.
		play.Do("axis Vertical -1", "frames 1");
		Assert.Equal(-1, play.scene.game.yInput);
		play.Do("axis Vertical 0", "stick off", "frames 1");
		Assert.Equal(0, play.scene.game.yInput);

		GameObject bea = play.PlayerNamed("Bea");
		play.GiveBall(play.me);
		// Space shows the pass arrow while held, and releasing it starts the pass.
		play.Do("frames 1", "key Space down", "frames 1");
		Assert.True(play.controller.playerPassArrow.gameObject.activeSelf);
		play.Do("key Space up", "frames 1");
		Assert.Equal(PlayerAction.PLAYER_PASSING, play.controller.playerAction);
		play.Do("frames 8");
		Assert.Null(play.ballController.playerOwner);
		Vector3 towardsBea = (bea.transform.position - play.me.transform.position).normalized;
		// A dot product above 0.9 between unit vectors means the ball leaves within about 26
		// degrees of the line to Bea.
		Assert.True(Vector3.Dot(play.ball.rigidbody.velocity.normalized, towardsBea) > 0.9f);
	}

	[Fact]
	public void GoalCountsForTheOtherTeamThenPlayersGoBackForANewKickoff()
	{
		Play play = new Play().Kickoff();
		play.GiveBall(play.me);
		// The player owns the ball and stands away from the goal, and placing the ball in the
		// visiting goal counts a goal for the local side and for Ana.
		play.me.transform.position = new Vector3(300, 5.5f, 50);
		play.BallInGoal(Team.TEAM_VISITING);
		Assert.Equal(1, play.match.localTeam.score);
		Assert.Equal(1, play.match.playersRecords.Single(r => r.name == "Ana").goals);
		Assert.Equal(MatchStatus.MATCH_WAITING_FOR_KICKOFF, play.match.status);
		Assert.True(play.scene.ui.notifications[UIControl.NOTIFICATION_STATUS_GOAL].activeSelf);
		Assert.Equal("LOC 1 - 0 VIS", play.scene.ui.scoreNotificationLabel.text);
		// The crowd reacts through randomSource, whose clip becomes the goal cheer.
		Assert.Equal(AudioFile.AUDIO_PEOPLE_GOAL.ToString(), play.scene.audio.randomSource.clip.name);

		// 250 frames later everyone is back at the start positions with a free ball and the
		// kickoff notice showing; 160 more frames bring play back.
		play.Do("frames 250");
		Assert.Equal(MatchStatus.MATCH_KICKOFF_NOTICE, play.match.status);
		Assert.Equal(play.controller.initialPosition.position, play.me.transform.position);
		Assert.Null(play.ballController.playerOwner);
		play.Do("frames 160", "screen");
		Assert.Equal(MatchStatus.MATCH_PLAYING, play.match.status);
		Assert.Contains("ScoreBoardLabel: LOC 1 - 0 VIS", play.output.ToString());
	}

	[Fact]
	public void OwnGoalsAndTheGoalkeepersBall()
	{
		Play play = new Play().Kickoff();
		GameObject keeper = play.match.visitingTeam.goalKeeper;
		// A goalkeeper carrying the ball into his own goal scores nothing, and play goes on.
		play.GiveBall(keeper);
		play.BallInGoal(Team.TEAM_VISITING);
		Assert.Equal(0, play.match.localTeam.score);
		Assert.Equal(MatchStatus.MATCH_PLAYING, play.match.status);

		// The last owner who is no goalkeeper scores.
		play.GiveBall(null);
		play.GiveBall(play.me);
		play.GiveBall(keeper);
		Assert.Same(play.me, play.ballController.getGoalOwner());
		play.GiveBall(null);
		play.GiveBall(play.me);
		// The local player puts the ball into his own goal: the visiting side gains a point and
		// Ana's single record counts an own goal.
		play.BallInGoal(Team.TEAM_LOCAL);
		Assert.Equal(1, play.match.visitingTeam.score);
		Assert.Equal(1, play.match.playersRecords.Single().owngoals);
		Assert.True(play.scene.ui.notifications[UIControl.NOTIFICATION_STATUS_OWNGOAL].activeSelf);
		Assert.Equal(AudioFile.AUDIO_PEOPLE_OWNGOAL.ToString(), play.scene.audio.randomSource.clip.name);
	}

	[Fact]
	public void GoalLimitEndsTheMatchWithRecordsEndScreenAndMusic()
	{
		// With a limit of one goal the first goal ends the match. The result is saved to
		// MATCH_STATUS right away, with the scores written as strings.
		Play play = new Play(match: Play.With(Play.Match, "MATCH_MAX_GOALS", 1)).Kickoff();
		play.GiveBall(play.me);
		play.BallInGoal(Team.TEAM_VISITING);
		string state = play.Saved("MATCH_STATUS");
		Assert.Contains("\"STATUS\":\"MATCH_FINISHED\",\"FINISH_REASON\":\"END_OF_MATCH\",\"LOCAL_TEAM_SCORE\":\"1\",\"VISITING_TEAM_SCORE\":\"0\"", state);
		Assert.Contains("\"name\":\"Ana\",\"goals\":1", state);
		Assert.Equal(MatchStatus.MATCH_WAITING_FOR_CLOSE, play.match.status);
		// After 210 frames the end screen shows the score, the winner music plays once with
		// looping off, and the match controller is disabled.
		play.Do("frames 210", "screen");
		Assert.Contains("EndScreenLabel: LOC 1 - 0 VIS", play.output.ToString());
		Assert.True(play.Played(AudioFile.AUDIO_MUSIC_WINNER));
		Assert.False(play.scene.audio.loopSource.loop);
		Assert.False(play.match.enabled);
	}

	[Fact]
	public void DrawPlaysTheLoserMusic()
	{
		Play play = new Play().Kickoff();
		// Equal scores are set by hand and the end action is called directly, so a draw picks the
		// loser music.
		play.match.localTeam.score = play.match.visitingTeam.score = 1;
		play.match.matchEndAction();
		play.Do("frames 210");
		Assert.True(play.Played(AudioFile.AUDIO_MUSIC_LOSER));
		Assert.False(play.Played(AudioFile.AUDIO_MUSIC_WINNER));
	}

	[Fact]
	public void GoalkeeperCatchesRisesAndThrowsToTheNearestTeammateThenReturns()
	{
		Play play = new Play().Do("frames 1", "join Bea TEAM_VISITING", "join Cid TEAM_VISITING").Kickoff();
		GoalKeeperController keeper = play.match.visitingTeam.goalKeeper.GetComponent<GoalKeeperController>();
		// The ball starts near the visiting goal at x 520 and moves toward it at 300 units per
		// second, so the keeper catches it within fifteen frames.
		play.ball.transform.position = new Vector3(420, 6, 0);
		play.ball.rigidbody.velocity = new Vector3(300, 0, 0);
		play.Do("frames 15");
		Assert.Same(keeper.gameObject, play.ballController.playerOwner);
		Assert.Equal(GoalKeeperAction.GOALKEEPER_CATCHING_BALL, keeper.goalKeeperAction);
		Assert.Equal(keeper.rightHand.position, play.ball.transform.position);
		// While the keeper holds the ball in his hand, any request to take it is refused.
		Assert.False(play.ballController.requestSetOwner(play.me));

		// Each wait moves the keeper on one step: he rises with the ball, chooses Cid to pass to,
		// throws toward him, and 200 frames later defends again within one unit of his start.
		play.Do("frames 60");
		Assert.Equal(GoalKeeperAction.GOALKEEPER_RISING_BALL, keeper.goalKeeperAction);
		play.Do("frames 60");
		Assert.Same(play.PlayerNamed("Cid"), keeper.passCandidate);
		play.Do("frames 40");
		Assert.Null(play.ballController.playerOwner);
		Assert.True(Vector3.Dot(play.ball.rigidbody.velocity, play.PlayerNamed("Cid").transform.position - keeper.transform.position) > 0);
		play.Do("frames 200");
		Assert.Equal(GoalKeeperAction.GOALKEEPER_DEFENDING, keeper.goalKeeperAction);
		Assert.Equal(GoalKeeperMode.DEFENSIVE, keeper.mode);
		Assert.True((keeper.transform.position - keeper.initialPosition.position).magnitude <= 1);
	}

	[Fact]
	public void GoalkeeperDivesWhenTheBallCrossesHisSensorOnce()
	{
		Play play = new Play().Kickoff();
		GoalKeeperController keeper = play.match.visitingTeam.goalKeeper.GetComponent<GoalKeeperController>();
		BoxCollider sensor = play.Find("GoalKeeperSensor_TEAM_VISITING").GetComponent<BoxCollider>();
		// Putting the ball at the centre of the visiting keeper's sensor for one frame makes him
		// dive left low. The sensor then stops being a trigger, so the dive fires once.
		play.ball.transform.position = sensor.transform.position;
		play.Do("frames 1");
		Assert.Equal(GoalKeeperAction.GOALKEEPER_JUMP_LEFT_LOW, keeper.goalKeeperAction);
		Assert.True(keeper.isAnimating(GoalKeeperController.ANIMATION_DEFEND_JUMP_LEFT_LOW));
		Assert.False(sensor.isTrigger);
	}

	[Fact]
	public void BotsChaseTheBallTakeItToAShootPositionAndGoHomeBeforeKickoff()
	{
		// Two players with one visiting bot: the bot is the only visiting player, and the ball is
		// moved away from it.
		Play play = new Play(match: Play.With(Play.Match, "MATCH_PLAYERS_NUMBER", 2, "VISITING_TEAM_BOTS", 1)).Kickoff();
		GameObject bot = play.match.visitingTeam.players[0];
		AI ai = bot.GetComponent<AIRig>().AI;
		play.ball.transform.position = new Vector3(200, 3, 100);
		play.Do("frames 1");
		float distance = (play.ball.transform.position - bot.transform.position).magnitude;
		Assert.Equal(BotMode.SEARCHING.ToString(), ai.WorkingMemory.GetItem<string>("BotMode"));
		Assert.Same(play.ball, bot.GetComponent<BotController>().target);
		play.Do("frames 5");
		// Five frames of chasing take the bot more than 20 units closer to the ball.
		Assert.True((play.ball.transform.position - bot.transform.position).magnitude < distance - 20);

		// A missing shoot position is drawn again.
		bot.GetComponent<BotController>().VisitingShootPositions[0] = null;
		bot.GetComponent<BotController>().VisitingShootPositions[1] = null;
		UnityEngine.Random.generator = new System.Random(1);
		play.GiveBall(bot);
		play.Do("frames 2");
		Assert.Equal(BotMode.OFFENSIVE.ToString(), ai.WorkingMemory.GetItem<string>("BotMode"));
		Assert.Contains(bot.GetComponent<BotController>().target, bot.GetComponent<BotController>().VisitingShootPositions.Skip(2));
		Assert.Empty(Engine.errors);

		play.GiveBall(null);
		// A goal sends the bot to idle, and 300 frames later it is ready for kickoff at its start
		// position.
		play.BallInGoal(Team.TEAM_LOCAL);
		play.Do("frames 2");
		Assert.Equal(BotMode.IDLE.ToString(), ai.WorkingMemory.GetItem<string>("BotMode"));
		play.Do("frames 300");
		Assert.Equal(PlayerStatus.STATUS_READY_TO_KICKOFF, bot.GetComponent<PlayerController>().status);
		Assert.Equal(bot.GetComponent<PlayerController>().initialPosition.position, bot.transform.position);
	}

	[Fact]
	public void BotModeFollowsWhoHasTheBallAndTargetNamesResolve()
	{
		Play play = new Play(match: Play.With(Play.Match, "VISITING_TEAM_BOTS", 1)).Do("frames 1", "join Bea TEAM_VISITING").Kickoff();
		GameObject bot = play.match.visitingTeam.players[0];
		AI ai = bot.GetComponent<AIRig>().AI;
		// The bot is moved away from the ball while the local player owns it, so it defends.
		bot.transform.position = new Vector3(300, 5.5f, -250);
		play.GiveBall(play.me);
		play.Do("frames 1");
		Assert.Equal(BotMode.DEFENSIVE.ToString(), ai.WorkingMemory.GetItem<string>("BotMode"));
		foreach (GameObject owner in new[] { play.PlayerNamed("Bea"), play.match.localTeam.goalKeeper })
		{
			play.GiveBall(owner);
			// The ball is moved onto each owner. A visiting teammate tagged Player sends the bot
			// to join the attack, while the local goalkeeper leaves it idle with no target.
			play.ball.transform.position = owner.transform.position;
			play.Do("frames 1");
			Assert.Equal(owner.tag == "Player" ? BotMode.JOIN_OFFENSIVE.ToString() : BotMode.IDLE.ToString(), ai.WorkingMemory.GetItem<string>("BotMode"));
		}
		Assert.Null(bot.GetComponent<BotController>().target);

		// BotMovement is run directly with TargetName in working memory: "center" resolves to the
		// field's centre, and a name that matches nothing clears the target.
		BotMovement movement = new BotMovement();
		ai.WorkingMemory.SetItem("TargetName", "center");
		movement.Execute(ai);
		Assert.Same(play.match.centerOfField, bot.GetComponent<BotController>().target);
		ai.WorkingMemory.SetItem("TargetName", "nothing by this name");
		movement.Execute(ai);
		Assert.Null(bot.GetComponent<BotController>().target);
	}

	[Fact]
	public void BallOwnerTravelsByNameAndKeepsItsHistory()
	{
		Play play = new Play().Do("frames 1", "join Bea TEAM_VISITING").Kickoff();
		GameObject bea = play.PlayerNamed("Bea");
		PhotonView view = play.ballController.photonView;
		// Owners are sent by object name to all clients. Each new owner pushes the old one down
		// the history, and an empty name clears the owner but still shifts the history.
		view.RPC("setPlayerOwner", PhotonTargets.All, bea.name);
		view.RPC("setPlayerOwner", PhotonTargets.All, play.me.name);
		Assert.Same(play.me, play.ballController.playerOwner);
		Assert.Same(bea, play.ballController.previousOwnerLevel1);
		view.RPC("setPlayerOwner", PhotonTargets.All, "");
		Assert.Null(play.ballController.playerOwner);
		Assert.Same(play.me, play.ballController.previousOwnerLevel1);
		Assert.Same(bea, play.ballController.previousOwnerLevel2);
		play.Do("frames 1");
		// After a frame the two players carry different object names, so a lookup by name finds
		// only one of them.
		Assert.NotEqual(play.me.name, bea.name);
	}

	[Fact]
	public void StealCheerOnlyAgainstTheOtherTeam()
	{
		Play play = new Play().Do("frames 1", "join Bea TEAM_VISITING", "join Cid TEAM_LOCAL").Kickoff();
		play.GiveBall(play.me);
		// A steal by a teammate such as Cid gives no cheer, while a steal by Bea from the other
		// team does.
		play.ballController.onBallSteal(play.PlayerNamed("Cid"));
		Assert.False(play.Played(AudioFile.AUDIO_PEOPLE_CHEERS_SHORT));
		play.ballController.onBallSteal(play.PlayerNamed("Bea"));
		Assert.True(play.Played(AudioFile.AUDIO_PEOPLE_CHEERS_SHORT));
	}
}
