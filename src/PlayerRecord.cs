using System;

/// <summary>
/// Registro para atrapar la información de un Jugador
/// </summary>
[Serializable]
public class PlayerRecord
{
    public string id;

    public string name;

    public int goals;

    public int owngoals;

    public string team;

    /// <summary>
    /// Goal and own-goal counts start at 0, and a new record counts as connected.
    /// </summary>
    public bool connected = true;

    public PlayerRecord(string playerID, string playerName, string team){
        this.id = playerID;
        this.name = playerName;
        this.team = team;
    }


}
