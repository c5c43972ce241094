/// <summary>
/// Goalkeeper activity states: catching the ball, idle or defending.
/// </summary>
public enum GoalKeeperStatus {
		GOALKEEPER_CATCHINGBALL, GOALKEEPER_IDLE, GOALKEEPER_DEFENDING
}
