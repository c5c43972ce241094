/*
 * Behaviour modes for computer-controlled players, covering defending, attacking, joining either,
 * searching, positioning and idle.
 */
using UnityEngine;

public enum BotMode {
	DEFENSIVE, OFFENSIVE, JOIN_DEFENSIVE, JOIN_OFFENSIVE, SEARCHING, POSITION, IDLE
}
;
