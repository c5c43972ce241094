/// <summary>
/// Goalkeeper stance choices: defensive, offensive or neutral.
/// </summary>
public enum GoalKeeperMode
{
	DEFENSIVE, OFFENSIVE, NEUTRAL 
}
;
