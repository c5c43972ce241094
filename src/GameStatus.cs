/// <summary>
/// Top-level game states named active, menu, pop and idle.
/// </summary>
public enum GameStatus {
	GAME_ACTIVE , GAME_MENU, GAME_POP, GAME_IDLE
}
;
