using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using com.ootii.Messages;

/// <summary>
/// Controlador que representa el manejo del partido
/// </summary>
public class MatchController : Photon.MonoBehaviour {

    /// <summary>
    /// Current phase of the match. Update reacts to it every frame, and clients change it through
    /// setMatchStatus.
    /// </summary>
    public MatchStatus status;

    public List<PlayerRecord> playersRecords = new List<PlayerRecord>();

    public MatchProperties matchProperties = new MatchProperties();

    public PlayerProperties playerProperties = new PlayerProperties();

    public TeamManager localTeam;

    public TeamManager visitingTeam;

    public GameObject myPlayer;

    public GameObject ballObject;

    public GameObject centerOfField;

    public GameObject ballContainer;

    /// <summary>
    /// Set in Start. The static getTeam overloads, TeamManager.getOpositeTeam and other scripts
    /// reach the match through it.
    /// </summary>
    public static MatchController instance;

    void Start() {
        MatchController.instance = this;
    }
	
	// Update called once per frame
	void Update () {
	
        // These are separate ifs, not else-ifs. A status set by one handler can be handled later
        // in the same frame. For example, statusGoalAction sets MATCH_WAITING_FOR_KICKOFF, which
        // the check below then runs at once.
        if(status == MatchStatus.MATCH_IDLE){
            statusIdleAction();
		}
    
        if (status == MatchStatus.MATCH_GOAL) {
            statusGoalAction();
        }

        if (status == MatchStatus.MATCH_OWNGOAL) {
            statusGoalAction();
        }

        // Match Kickoff
		if(status == MatchStatus.MATCH_KICKOFF){
            statusKickoffAction();
		}

        // Match has been paused
		if(status == MatchStatus.MATCH_WAITING_FOR_KICKOFF){
            statusWaitingForKickoffAction();
		}

        // Ball in game
		if(status == MatchStatus.MATCH_PLAYING){
            statusPlayingAction();
		}

        // The status moves on right away so the delayed end screen is scheduled only once. The
        // method is called by name after 4 seconds, so renaming statusMatchEndAction breaks this.
        if (status == MatchStatus.MATCH_END) {
            GameController.executeInSeconds(this, "statusMatchEndAction", 4);
            status = MatchStatus.MATCH_WAITING_FOR_CLOSE;
		}

        
	}

    /// <summary>
    /// The teams are named and textured before the network match starts.
    /// </summary>
    public void matchInitialization(MatchProperties match, PlayerProperties playerProperties, FieldProperties fieldProperties, bool offlineMode)
    {
        this.matchProperties = match;
        this.playerProperties = playerProperties;
        this.GetComponent<PreferencesController>().registerPreferences(playerProperties);
         
        /************************* LANGUAGE *************************************/
        LanguageManager.Instance.SetDefaultLanguage("en");
        if (LanguageManager.Instance.IsLanguageSupported(playerProperties.PLAYER_LANGUAGE))
        {
            LanguageManager.Instance.ChangeLanguage(playerProperties.PLAYER_LANGUAGE);
            

        }
        /************************************************************************/
        setTeam(localTeam, match.LOCAL_TEAM_SHORT_NAME, match.LOCAL_TEAM_FULL_NAME, match.LOCAL_TEAM_UNIFORM);
        setTeam(visitingTeam, match.VISITING_TEAM_SHORT_NAME, match.VISITING_TEAM_FULL_NAME, match.VISITING_TEAM_UNIFORM);

        //install ads
        this.GetComponent<AdsManager>().installAds(fieldProperties.ADS);

        //INTIALIZE THE NETWORK
        if (!offlineMode)
        {
            this.GetComponent<PhotonNetworkManager>().startNetworkMatch(match.MATCH_ROOM_ID);
        }
        else
        {
            this.GetComponent<PhotonNetworkManager>().startOfflineMatch(match.MATCH_ROOM_ID);
        }
        
        this.GetComponent<AudioController>().playLoop(AudioFile.AUDIO_PEOPLE_LOOP);
        // Boolean.Parse accepts only "true" or "false" (any case). Any other value throws,
        // including a missing one.
        if (System.Boolean.Parse(playerProperties.AUDIO_FX))
        {
            this.GetComponent<AudioController>().setUserVolume(1);
        }
        else
        {
            this.GetComponent<AudioController>().setUserVolume(0);
        }
    }



    /// <summary>
    /// Accones para el status Goal o Owngoal
    /// </summary>
    void statusGoalAction() 
    {
        if(status == MatchStatus.MATCH_OWNGOAL) this.GetComponent<AudioController>().playRandomSound(AudioFile.AUDIO_PEOPLE_OWNGOAL);
        if (status == MatchStatus.MATCH_GOAL) this.GetComponent<AudioController>().playRandomSound(AudioFile.AUDIO_PEOPLE_GOAL);
        this.GetComponent<AudioController>().play(AudioFile.AUDIO_ARBITRO);


        this.GetComponent<GameController>().uiController.showScoreBoard(false);

        if (status == MatchStatus.MATCH_OWNGOAL) this.GetComponent<GameController>().uiController.showNotification(UIControl.NOTIFICATION_STATUS_OWNGOAL);
        if (status == MatchStatus.MATCH_GOAL) this.GetComponent<GameController>().uiController.showNotification(UIControl.NOTIFICATION_STATUS_GOAL);
        /*************** VALIDATES MAX GOALS **************/
        if (isMaxGoalsReached())
        {
            MatchState.setMatchFinished(FinishReason.END_OF_MATCH, localTeam.score, visitingTeam.score, playersRecords);
            status = MatchStatus.MATCH_END;
        }
        else
        {
            GameController.instance.uiController.showScoreNotification(true);

            myPlayer.GetComponent<PlayerController>().goToInitialPosition(3);
            // onReturningDelay is invoked by name 6 seconds later on the local player's
            // controller.
            GameController.executeInSeconds(myPlayer.GetComponent<PlayerController>(), "onReturningDelay", 6);
            status = MatchStatus.MATCH_WAITING_FOR_KICKOFF;
        }
        
    }

    /// <summary>
    /// Acciones para el estatus Idle
    /// </summary>
    void statusIdleAction(){
        // Only the master client starts the match. Other clients wait for the status sent over the
        // network.
        if (PhotonNetwork.isMasterClient)
        {
            int error = 0;

            //Validar si todos los usuarios estan conectados
            if (!areAllPlayersRegistered())
            {
                error++;
            }

            //Inicio del partido
            if (error == 0) kickoffAction();
        }     
	}

    /// <summary>
    /// Acciones para el estado MATCH_WAITING_FOR_KICKOFF
    /// </summary>
    void statusWaitingForKickoffAction() {

        // The master waits until every player on both teams reports STATUS_READY_TO_KICKOFF. Each
        // other client keeps sending its own player back every frame until kickoff.
        if (PhotonNetwork.isMasterClient)
        {
            int error = 0;

            //Validar si todos los usuarios estan listos para Kickoff
            if (!localTeam.areAllPlayersReadyToKickOff())
            {
                error++;
            }
            if (!visitingTeam.areAllPlayersReadyToKickOff())
            {
                error++;
            }

            //Inicio del partido
            if (error == 0) kickoffAction();
        }
        else {
            myPlayer.GetComponent<PlayerController>().status = PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION;
        }
    }

    /// <summary>
    /// Acciones para el estado MATCH_KICKOFF
    /// </summary>
    void statusKickoffAction() {
        // Moves to MATCH_KICKOFF_NOTICE in the same call, so this runs once per kickoff.
        // onKickOffNotice then switches to MATCH_PLAYING. setMatchStarted is also called again at
        // every kickoff after a goal.
        getBall().SetActive(true);
        this.GetComponent<GameController>().uiController.showNotification(UIControl.NOTIFICATION_STATUS_KICKOFF);
        this.GetComponent<GameController>().uiController.showScoreBoard(true);
        GameController.instance.uiController.showHUD(true);
        this.status = MatchStatus.MATCH_KICKOFF_NOTICE;
        MatchState.setMatchStarted();
        getBall().transform.position = centerOfField.transform.position; 
    }

    /// <summary>
    /// Acciones para el estado MATCH_PLAYING
    /// </summary>
    void statusPlayingAction()
    {
        getBall().SetActive(true);
        // A new crowd clip starts only when none is playing, so clips do not overlap.
        if (!this.GetComponent<AudioController>().isRandomPlaying())
        {
            this.GetComponent<AudioController>().playRandomSound();
        }
        

    }

    /// <summary>
    /// Acciones para el estado MATCH_END
    /// </summary>
    void statusMatchEndAction()
    {
        //Muestra pantalla final
        this.GetComponent<GameController>().uiController.showMatchEndScreen();
        TeamManager team = myPlayer.GetComponent<PlayerController>().team;
        this.GetComponent<AudioController>().stopLoop();
        this.GetComponent<AudioController>().stopRandom();
        // The comparison is strict, so a draw plays the loser music.
        if (team.score > team.getOpositeTeam().score)
            this.GetComponent<AudioController>().play(AudioFile.AUDIO_MUSIC_WINNER);
        else
            this.GetComponent<AudioController>().play(AudioFile.AUDIO_MUSIC_LOSER);

        // Disabling the component stops Update, so the end sequence cannot run again.
        this.enabled = false;
    }

    public void matchEndAction(){
	   setMatchStatus(MatchStatus.MATCH_END);
	}

    public void onKickOffNotice() {
        this.GetComponent<AudioController>().play(AudioFile.AUDIO_ARBITRO);
        status = MatchStatus.MATCH_PLAYING;
        myPlayer.GetComponent<PlayerController>().status = PlayerStatus.STATUS_PLAYING; 
    }

    /// <summary>
    /// Only the master resets the ball physics, but every caller sends the kickoff status.
    /// </summary>
    public void kickoffAction(){
        if (PhotonNetwork.isMasterClient)
        {
            GameObject ball = this.getBall();
            ball.GetComponent<BallController>().drop();
            ball.transform.position = ballContainer.transform.position;
            ball.GetComponent<Rigidbody>().drag = 0;
            // Velocities are cleared while the ball is kinematic. Drag 0.01 and normal dynamics
            // are then restored, and the ball is placed in the container again after leaving
            // kinematic mode.
            ball.GetComponent<Rigidbody>().freezeRotation = true;
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            ball.GetComponent<Rigidbody>().isKinematic = true;

            ball.GetComponent<Rigidbody>().drag = 0.01F;
            ball.GetComponent<Rigidbody>().freezeRotation = false;
            ball.GetComponent<Rigidbody>().isKinematic = false;

            ball.transform.position = ballContainer.transform.position;

        }

        setMatchStatus(MatchStatus.MATCH_KICKOFF);
    }

    void setTeam(TeamManager teamObj, string shortName, string fullName, string uniformID)
    {
        teamObj.shortName = shortName;
        teamObj.name = fullName;
        teamObj.goalMonitor.teamObj = teamObj;

        // One uniform ID selects both textures, "uniforms/<id>" and "flags/<id>". An ID with no
        // resource leaves the texture null.
        teamObj.uniformTexture = (Texture)Resources.Load("uniforms/" + uniformID, typeof(Texture));
        teamObj.flagTexture = (Texture)Resources.Load("flags/" + uniformID, typeof(Texture));
    }

    /// <summary>
    /// The monitor belongs to the team whose goal was entered, and the point goes to the opposite
    /// team. With no goal owner, the goal counts as a normal goal with an empty scorer name.
    /// </summary>
    public void goalAction(GoalMonitor monitor){
        string playerName = "";
        bool isOwnGoal = false;
        GameObject playerObj = getBall().GetComponent<BallController>().getGoalOwner();

        if (playerObj != null)
        {
            playerName = playerObj.GetComponent<PlayerController>().playerName;

            if (playerObj.GetComponent<PlayerController>().team.team == monitor.teamObj.team)
            {
                isOwnGoal = true;
            }
            else
            {
                isOwnGoal = false;
            }

        }

        // The monitor is switched off so the same goal is not counted twice.
        monitor.setActive(false);

        if (isOwnGoal)
        {
            setMatchStatus(MatchStatus.MATCH_OWNGOAL);
        }

        if (!isOwnGoal)
        {
            setMatchStatus(MatchStatus.MATCH_GOAL);
        }

        monitor.teamObj.getOpositeTeam().addGoal();
        monitor.teamObj.goalKeeper.GetComponent<GoalKeeperController>().setAction(GoalKeeperAction.GOALKEEPER_IDLE);
        // Absolute scores are sent, and the call is buffered so players who join later receive
        // them.
        photonView.RPC("registerGoalOverNetwork", PhotonTargets.AllBuffered, localTeam.score, visitingTeam.score, playerName, isOwnGoal);
    }

    /// <summary>
    /// Verifica si se alcanzo el numero máximo de goles en el partido
    /// </summary>
    /// <returns><c>true</c>, if max goals reached was ised, <c>false</c> otherwise.</returns>
    bool isMaxGoalsReached() {
        bool maxGoalsReached = false;
        // Uses >=, so reaching the limit ends the match. With MATCH_MAX_GOALS 3, a 3–1 score ends
        // it.
        if (localTeam.score >= this.matchProperties.MATCH_MAX_GOALS) maxGoalsReached = true;
        if (visitingTeam.score >= this.matchProperties.MATCH_MAX_GOALS) maxGoalsReached = true;
        return maxGoalsReached;
    }

    /// <summary>
    /// Establece un nuevo estatus para el partido
    /// </summary>
    /// <param name="newStatus">New status.</param>
    public void setMatchStatus(MatchStatus newStatus){
        // The status is sent as its enum name to every client, the sender included.
        photonView.RPC("setNewMatchStatusOverNetwork", PhotonTargets.All, newStatus.ToString());
    }

    [RPC]
    void setNewMatchStatusOverNetwork(string newStatus)
    {
        status = (MatchStatus)Enum.Parse(typeof(MatchStatus), newStatus);
    }

    /// <summary>
    /// Takes both scores as sent, and counts the goal on the scorer's record when one is named.
    /// </summary>
    [RPC]
    void registerGoalOverNetwork(int localScore, int visitingScore, string playerName, bool ownGoal)
    {
        localTeam.score = localScore;
        visitingTeam.score = visitingScore;
        if (playerName != string.Empty) addGoalToPlayerRecords(playerName, ownGoal);
    }


    /// <summary>
    /// Obtiene el equipo según dado
    /// </summary>
    /// <returns>The team.</returns>
    /// <param name="team">Team.</param>
    public static TeamManager getTeam(Team team){
        // Any value other than TEAM_LOCAL gives the visiting team.
        if (team == Team.TEAM_LOCAL)
        {
            return instance.localTeam;
        }
        else
        {
            return instance.visitingTeam;
        }
    }

    /// <summary>
    /// Obtiene el equipo según el string indicado
    /// </summary>
    /// <returns>The team.</returns>
    /// <param name="team">Team.</param>
    public static TeamManager getTeam(string team)
    {
        // Any string that does not match, including null, gives the visiting team.
        if (team == Team.TEAM_LOCAL.ToString())
        {
            return instance.localTeam;
        }
        else
        {
            return instance.visitingTeam;
        }
    }

    /// <summary>
    /// Verifica si todos los usuarios están conectados a la partida
    /// </summary>
    /// <returns><c>true</c>, if all players registered was ised, <c>false</c> otherwise.</returns>
    public bool areAllPlayersRegistered(){
        // Counts players across both teams, and any total at or above the limit passes. With
        // MATCH_PLAYERS_NUMBER 1, a single player starts the match.
        if ((localTeam.players.Count + visitingTeam.players.Count) < matchProperties.MATCH_PLAYERS_NUMBER)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Obtiene la definición de un jugador para su registro en los equipos
    /// </summary>
    /// <returns>The player data.</returns>
    public static object[] getPlayerData(Team playerTeam, PlayerType playerType, string playerName, string playerID)
    {
        // Positional format read by the receivers: 0 team, 1 player type, 2 name, 3 ID.
        var array = new object[4];
        array[0] = playerTeam.ToString();
        array[1] = playerType.ToString();
        array[2] = playerName;
        array[3] = playerID;

        return array;
    }

    /// <summary>
    /// Obtiene la bola de la escena
    /// </summary>
    /// <returns>The ball.</returns>
    public GameObject getBall() {
        return ballObject;
    }

    /// <summary>
    /// Establece la referencia a la bola de la escena
    /// </summary>
    /// <param name="ball">Ball.</param>
    public void setBall(GameObject ball) {
        ballObject = ball;
    }

    /// <summary>
    /// Registra un nuevo jugador en los registros del partido
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="team">Team.</param>
    public void registerPlayerOnRecords(string playerID, string playerName, string team){
        playersRecords.Add(new PlayerRecord(playerID, playerName, team));
    }

    /// <summary>
    /// Agrega un gol al jugador
    /// </summary>
    /// <param name="playerName">Player name.</param>
    public void addGoalToPlayerRecords(string playerName, bool owngoal){
        // The name must already be in playersRecords. searchPlayerOnRecords returns null
        // otherwise.
        if (owngoal) searchPlayerOnRecords(playerName).owngoals++;
        else searchPlayerOnRecords(playerName).goals++;


    }

    public void updatePlayersRecords()
    {
    }

    /// <summary>
    /// Case-sensitive exact match on the name. If names repeat, the first record wins.
    /// </summary>
    private PlayerRecord searchPlayerOnRecords(string playerName)
    {
        foreach (var record in playersRecords)
        {
            if (playerName.Equals(record.name))
            {
                return record;
            }
        }
        return null;
    }

    /// <summary>
    /// Excluyes a un jugador del partido
    /// </summary>
    /// <returns><c>true</c>, if player from match was excluded, <c>false</c> otherwise.</returns>
    /// <param name="excludePlayerName">Exclude player name.</param>
    public bool excludePlayerFromMatch(string excludePlayerName)
    {
        bool excluded = false;
        // The local team is tried first, so a name present in both teams is removed only from the
        // local team.
        if (MatchController.instance.localTeam.excludePlayer(excludePlayerName)) excluded = true;
        else if (MatchController.instance.visitingTeam.excludePlayer(excludePlayerName)) excluded = true;
        return excluded;
    }

}
