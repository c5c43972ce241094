using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager de los equipos
/// </summary>
[System.Serializable]
public class TeamManager
{

	public string name;
	
	public string shortName;

	public Texture uniformTexture;

	public Texture flagTexture;

	public int score;
	
	public Team team;

	public GameObject goalKeeper;

	public Transform goalKeeperPosition;

	public GoalMonitor goalMonitor;

	public List<Transform> availablePositions = new List<Transform>();

	public List<GameObject> players = new List<GameObject>();

	/// <summary>
	/// Obtiene el numero de goles marcados por el equipo
	/// </summary>
	/// <returns>The score.</returns>
	public int getScore() {
		return score;
	}

	/// <summary>
	/// Suma un gol a la cantidad de goles marcados del equipo
	/// </summary>
	public void addGoal() {
		score++;
	}

	/// <summary>
	/// Obtiene la proxima posición incial disponible del equipo
	/// </summary>
	/// <returns>The initial position.</returns>
	public Transform obtainInitialPosition() {
		// Each call takes one position for good. The list needs at least one entry per player
		// registered; an empty list throws ArgumentOutOfRangeException.
		Transform initialPosition = availablePositions[0];
		availablePositions.RemoveAt(0);

		return initialPosition;
	}

	/// <summary>
	/// Obtiene la referenia del equipo opuesto
	/// </summary>
	/// <returns>The oposite team.</returns>
	public TeamManager getOpositeTeam()
    {
		if (team == Team.TEAM_LOCAL) {
			return MatchController.instance.visitingTeam;
		}else 
		{
			return MatchController.instance.localTeam;
		}
	}

	/// <summary>
	/// Verifica si los jugadores del equipo están listos para el kickoff
	/// </summary>
	/// <returns><c>true</c>, if all players registered was ised, <c>false</c> otherwise.</returns>
	public bool areAllPlayersReadyToKickOff(){
		// A team with no players counts as ready.
		int error = 0;
		foreach(GameObject playerObj in players)
		{
			if(playerObj.GetComponent<PlayerController>().status != PlayerStatus.STATUS_READY_TO_KICKOFF)
			{
				error++;
			}
		}

		if(error > 0){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Determina que todos los jugadores se vallan a su posición inicial
	/// </summary>
	public void setAllPlayersGoToInitialPosition()
    {
		foreach(GameObject playerObj in players){
			playerObj.GetComponent<PlayerController>().status = PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION;
		}
	}

	/// <summary>
	/// Registra un nuevo jugador al equipo
	/// </summary>
	/// <param name="playerObj">Player object.</param>
	public void registerPlayer(GameObject playerObj){
		// The back-reference is set before the player is added, so the team is already known when
		// the player is listed.
		playerObj.GetComponent<PlayerController>().team = this;
		players.Add (playerObj);
		PreferencesController.log("[Team] Player "+playerObj.GetComponent<PlayerController>().playerName+" was registered in team " + name);
	}

    /// <summary>
    /// Excluye un jugador del equipo
    /// </summary>
    /// <returns><c>true</c>, if player was excluded, <c>false</c> otherwise.</returns>
    /// <param name="playerName">Player name.</param>
    public bool excludePlayer(string playerName) 
    {
        GameObject playerObj = searchPlayer(playerName);
        if (playerObj != null)
        {
            if (players.Remove(playerObj))
            {
                PreferencesController.log("[Team] Player " + playerObj.GetComponent<PlayerController>().playerName + " was exclude from team " + name);
                return true;
            }
            else
            {
                PreferencesController.log("[Team] Error removing Player " + playerObj.GetComponent<PlayerController>().playerName + " from team " + name);
            }   
        }else
        {
            PreferencesController.log("[Team] Player " + playerName + " was not found in team "+name);
        }
        
        return false;
    }

    private GameObject searchPlayer(string playerName)
    {
        // Case-sensitive exact match. The first player with the name wins.
        foreach (GameObject playerObj in players)
        {
            if (playerName.Equals(playerObj.GetComponent<PlayerController> ().playerName))
            {
                return playerObj;
            }
        }
        return null;
    }

}
