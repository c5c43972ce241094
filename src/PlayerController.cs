/*
 * Drives one networked footballer, of which every client holds a copy; the copy whose PhotonView
 * is local turns GameController input into movement, shots and passes. Status, dribbling, shots
 * and passes are sent as RPCs to all clients, so every copy sets the same fields. During play,
 * Update first runs any pending shoot or pass action and moves the player only when none is
 * pending. It then picks the animation from playerAction and kicks the ball once the shot or pass
 * clip is far enough along; a pass kicks only on the master client.
 */
using UnityEngine;
using RAIN.Core;

/// <summary>
/// Update reads input only in STATUS_PLAYING; the two position states walk the player to
/// initialPosition and then hold it there.
/// </summary>
public enum PlayerStatus {
		STATUS_IDLE ,
		STATUS_PLAYING, 
		STATUS_REMOTE_CONTROLLED, 
		STATUS_COMPUTER_CONTROLLED, 
		STATUS_GOING_TO_INITIAL_POSITION,
		STATUS_READY_TO_KICKOFF
}


/// <summary>
/// During MATCH_PLAYING, Update overwrites this with TYPE_CONTROLLED on the owning client and with
/// TYPE_REMOTE_CONTROLLED on every other client.
/// </summary>
public enum PlayerType {
		TYPE_CONTROLLED, TYPE_BOT, TYPE_REMOTE_CONTROLLED
}
;

/// <summary>
/// Update maps IDLE and RUNNING to cross-faded clips, while SHOOTING and PASSING wait on their
/// clips before kicking the ball.
/// </summary>
public enum PlayerAction {
	PLAYER_IDLE, PLAYER_RUNNING, PLAYER_SHOOTING, PLAYER_PASSING
}
		;

public class PlayerController : Photon.MonoBehaviour {
    #region CONSTANTS
	private const float PLAYER_RUNNING_SPEED = 200.0f;
    /// <summary>
    /// Dribbling caps speed at 70% of running speed: 200 * 0.70 = 140 units per second.
    /// </summary>
    private const float PLAYER_DRIBBLING_SPEED = (PLAYER_RUNNING_SPEED * 0.70f);
    /// <summary>
    /// For a shot this is multiplied by shootPower, which charging holds between 0.5 and 1, giving
    /// 15000 to 30000; a pass scales it by distance instead.
    /// </summary>
    private const float PLAYER_MAX_SHOOTING_POWER = 30000;
    
	/// <summary>
	/// Clip names looked up on the Animation component, so clips with these exact names must exist
	/// on it.
	/// </summary>
	public const string ANIMATION_RUN = "corriendo";
    public const string ANIMATION_IDLE = "reposo";
    public const string ANIMATION_SHOOT = "tiro";
    public const string ANIMATION_PASS = "pase";
    
	#endregion
	public string playerName;
	public PlayerStatus status;
	public PlayerType type;
	public TeamManager team;
	public Transform initialPosition;
	/// <summary>
	/// Copied from GameController's yInput and xInput at each movement step.
	/// </summary>
	public float verticalInput;
	public float horizontalInput;
    /// <summary>
    /// Floored input from the previous movement step, compared by sign in isAnyDirectionChange.
    /// </summary>
    public float verticalDirection;
    public float horizontalDirection;

    public GameController gameController;
	public float speed;
	/// <summary>
	/// Shot charge from 0 to 1; the doShootAction RPC sets it on every copy and each kick resets it
	/// to 0.
	/// </summary>
	public float shootPower;
	/// <summary>
	/// Within this class, only the setPlayerDribbling RPC writes this, so all copies receive the
	/// same value.
	/// </summary>
	public bool dribbling;
	public PlayerAction playerAction;
	
	//Gameobjects and components
	
	public Transform playerPassArrow;
	public SkinnedMeshRenderer playerUniform;
	/// <summary>
	/// Teammate who will receive the pass; getPassCandidate chooses it and doPassAction looks it up
	/// again by name.
	/// </summary>
	public GameObject passCandidatePlayer;
	public NetworkPlayerDribble playerDribble;
	public GameObject playerIndicator;
	public Vector3 playerVelocity;
	/// <summary>
	/// Read from the field manager in Start; it sets both the speed cut on a direction change and
	/// the acceleration step, and it also damps speed when there is no input.
	/// </summary>
	public float playerVelocityChangeRate;
    public Animation playerAnimation;

    private CharacterController characterController;
    /// <summary>
    /// Looked up by the Ball tag on each Update until it is found, so it can be null during the
    /// first frames.
    /// </summary>
    public BallController ballController;

	/// <summary>
	/// A TYPE_BOT copy takes STATUS_COMPUTER_CONTROLLED and hands over to its BotController;
	/// Update's controlled-player branch skips it.
	/// </summary>
	void Start () {
        playerAnimation = GetComponent<Animation>();
        characterController = GetComponent<CharacterController>();
        // Needs a scene object named GameManager with a GameController on it; if Find returns
        // null, the GetComponent call fails.
        gameController = GameObject.Find("GameManager").GetComponent<GameController>();
        playerAction = PlayerAction.PLAYER_IDLE;
		if (type == PlayerType.TYPE_BOT) {
			status = PlayerStatus.STATUS_COMPUTER_CONTROLLED;
			GetComponent<BotController>().enabled = true;
		}
		playerVelocityChangeRate = GameController.instance.fieldManager.playersVelocityChangeRate; 
	}

    /// <summary>
    /// Each frame, in order: find the ball, clamp the height, handle a controlled player's input or
    /// its walk to position, reset type from ownership, then play animations or fire the kick.
    /// </summary>
    void Update(){
        if(ballController == null){
            GameObject ball = GameObject.FindGameObjectWithTag("Ball");
            if(ball!=null){
                ballController = ball.GetComponent<BallController>();
            }
        }

	     // Keeps the body between heights 5 and 6 by nudging it 1 unit per frame: y=4.2 moves to
	     // 5.2, and y=6.5 moves to 5.5.
	     if(transform.position.y<5f){
            GetComponent<Rigidbody>().MovePosition(new Vector3(transform.position.x,transform.position.y+1f,transform.position.z));
         }
         if(transform.position.y>6f){
              GetComponent<Rigidbody>().MovePosition(new Vector3(transform.position.x,transform.position.y-1f,transform.position.z));
                PreferencesController.log("too high!");

         }
         if (type == PlayerType.TYPE_CONTROLLED) {
			// Input is taken only while this player is playing and the match is in MATCH_PLAYING.
			if (status == PlayerStatus.STATUS_PLAYING && MatchController.instance.status == MatchStatus.MATCH_PLAYING) {
				// Ends dribbling as soon as another object owns the ball.
				if (dribbling && ballController.playerOwner!=this.gameObject ) {
					setDribbling(false);
				}

				// shootInput 1 means the button is held: the charge starts at 0.5 and grows by 0.9
				// per second up to 1, so full power takes about 0.56 s.
				if (gameController.shootInput == 1 && dribbling) {
					if (shootPower < 0.5f) {
						shootPower = 0.5f;
					}
					shootPower += (0.9f) * Time.deltaTime;	
					if (shootPower > 1f) {
						shootPower = 1f;
					}
				}

				// 2 means the button was released; setting the input back to 0 first makes the
				// shot fire only once.
				if (gameController.shootInput == 2) {
					gameController.shootInput = 0;
					shoot();
				} 

				// While pass is held, the arrow shows and keeps aiming at the best teammate; the
				// result is used only on release.
				if (gameController.passInput == 1 && dribbling) {
					playerPassArrow.gameObject.SetActive(true);
                    getPassCandidate();
				}
				
				// The candidate is stored before the arrow hides, because pass() sends the arrow's
				// rotation.
				if (gameController.passInput == 2) {
					passCandidatePlayer = getPassCandidate();
					playerPassArrow.gameObject.SetActive(false);
					gameController.passInput = 0;
					pass();
				}	

				// Movement runs only when no shoot or pass action was pending, so the player
				// stands still during those actions.
				if (!doPlayerActionsByPreAnalysis()) {
					//update player status, input and movement
                    updatePlayerMovement();
					setPlayerActionsByPostAnalysis();
				}
            }
        
			//Still walking to initial position
			if (status == PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION) {
				playerAction = PlayerAction.PLAYER_RUNNING;
				float distance = (initialPosition.position - transform.position).magnitude;
				transform.LookAt(initialPosition.position);
				
				// Walks at the full running speed of 200 units per second toward the spot, and
				// snaps onto it once within 2 units.
				characterController.Move(transform.forward * PLAYER_RUNNING_SPEED * Time.deltaTime);

				if (distance < 2f) {
					transform.position = initialPosition.position;
					playerAction = PlayerAction.PLAYER_IDLE;
					setNewStatus(PlayerStatus.STATUS_READY_TO_KICKOFF);
				}
				playerIndicator.SetActive(false);
			} 
			
			//Player is already in position ready kickoff
			if (status == PlayerStatus.STATUS_READY_TO_KICKOFF) {
				playerAction = PlayerAction.PLAYER_IDLE;
				// Copies the spot's rotation every frame, so the player faces the kickoff
				// direction.
				transform.rotation = initialPosition.rotation;
			} 
		} else {
			// Copies that are not controlled never show the indicator;
			// setPlayerActionsByPostAnalysis turns it on for the controlled player.
			playerIndicator.SetActive(false);
		}
		
		
		// Ownership decides control: the client whose PhotonView is local drives this player, and
		// every other client marks it remote.
		if (MatchController.instance.status == MatchStatus.MATCH_PLAYING) {
			if (photonView.isMine) {
				
				type = PlayerType.TYPE_CONTROLLED;
			} else {
				type = PlayerType.TYPE_REMOTE_CONTROLLED;
			}
		}


		// Idle and running only cross-fade here; the shot clip is started in
		// doPlayerActionsByPreAnalysis and the pass clip in doPassAction.
		if (playerAction == PlayerAction.PLAYER_IDLE) {
			playerAnimation.CrossFade(ANIMATION_IDLE);
		}

		if (playerAction == PlayerAction.PLAYER_RUNNING) {
			playerAnimation.CrossFade(ANIMATION_RUN);
			
		}
        
		
		// Runs on every copy: once the shot clip passes 23% of its length, shootMomentum kicks the
		// ball and clears shootPower.
		if (playerAction == PlayerAction.PLAYER_SHOOTING && checkShootAnimation()) {
			shootMomentum();
		}

		// Once the pass clip passes 23%, passMomentum runs; it kicks the ball only on the master
		// client.
		if (playerAction == PlayerAction.PLAYER_PASSING && checkPassAnimation()) {
			passMomentum();
		}
			
		
	}


    /// <summary>
    /// Returns true when a shoot or pass action was pending on entry, even if it has just been
    /// reset to idle because dribbling ended.
    /// </summary>
    private bool doPlayerActionsByPreAnalysis(){
        int actionsMade = 0;
        if (playerAction == PlayerAction.PLAYER_SHOOTING) {
            actionsMade++;
            if(!dribbling){
                playerAction = PlayerAction.PLAYER_IDLE;
            }
            // Starts the shot clip if it is not playing; once the clip is past 23%, it kicks with
            // shootPower * 30000, so a charge of 0.75 gives 22500.
            if (playerAnimation.IsPlaying(playerAnimation[ANIMATION_SHOOT].name)) {
                if (playerAnimation[ANIMATION_SHOOT].normalizedTime > 0.23f) {
                    if (ballController != null)
                    {
                        ballController.shoot(shootPower * PLAYER_MAX_SHOOTING_POWER);
                    }
                    shootPower = 0;
                }

            } else {
                playerAnimation.CrossFade(ANIMATION_SHOOT); //Tiro, se que se puede separar la animacin de disparo de la de correr por capas
            }
        }

        if (playerAction == PlayerAction.PLAYER_PASSING) {
            actionsMade++;
            if(!dribbling){
                playerAction = PlayerAction.PLAYER_IDLE;
            }
        }
        
        if (actionsMade > 0)
            return true;
        
        return false;
    }

    /// <summary>
    /// Any nonzero axis counts, including small analog values.
    /// </summary>
    private bool isAnyInputPressed(){
        if (gameController.yInput!=0 || gameController.xInput!=0) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Compares the signs of the stored floored directions with the new input; Mathf.Sign returns 1
    /// for 0, so going from 0 to -0.4 counts as a change, while going from 0 to 0.4 does not.
    /// </summary>
    private bool isAnyDirectionChange(){
        if (isAnyInputPressed()) {
            if (Mathf.Sign(verticalDirection) != Mathf.Sign(gameController.yInput) 
                || Mathf.Sign(horizontalDirection) != Mathf.Sign(gameController.xInput)) {
                    return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Sets running or idle from input after the move, and shows the indicator for the controlled
    /// player.
    /// </summary>
    private void setPlayerActionsByPostAnalysis() {
		if (isAnyInputPressed()) {
			playerAction = PlayerAction.PLAYER_RUNNING;
		} else {
			playerAction = PlayerAction.PLAYER_IDLE;
		}
		playerIndicator.SetActive(true);
	}
    
	private void updatePlayerMovement(){
        verticalInput = gameController.yInput;
		horizontalInput = gameController.xInput;

        if (isAnyDirectionChange()) {
            // A direction change cuts speed by the change rate: with a rate of 0.9, a speed of 140
            // drops to 14.
            speed = speed + (speed * playerVelocityChangeRate * -1) ;
        }
        
		if (verticalInput != 0 || horizontalInput != 0) {
			//increment translation velocity
			if (dribbling) { //player is dribbling
				// Below the cap, each frame adds the cap times (1 - rate), which is 14 while
				// dribbling and 20 while running at a rate of 0.9; speed can pass the cap for one
				// frame before it is set back to the cap.
				if (speed < PLAYER_DRIBBLING_SPEED) {
					speed = speed + PLAYER_DRIBBLING_SPEED * (1f - playerVelocityChangeRate);
				} else {
					speed = PLAYER_DRIBBLING_SPEED;
				} 
			} else { //player is not dribbling
				if (speed < PLAYER_RUNNING_SPEED) {
					speed = speed + PLAYER_RUNNING_SPEED * (1f - playerVelocityChangeRate);
				} else {
					speed = PLAYER_RUNNING_SPEED;
				}
			}
				
				
		} else {
			
			//decrement translation velocity
			if (speed > 0f) {
				// With no input, speed decays geometrically: at a rate of 0.9, 200 becomes 180 and
				// then 162.
				speed = speed * playerVelocityChangeRate;
			}
			
			if (speed < 0f) {
				speed = 0f;
			}	
		}
        
		
		//Move in players direction
		Vector3 directionX = gameController.gameObject.transform.right; 
		// Input axes are taken in the GameController object's frame, so movement is relative to
		// that object rather than to the player.
		Vector3 directionY = gameController.gameObject.transform.forward;
		
		directionX *= horizontalInput;
		directionY *= verticalInput; 
		
		// Aims at a point one input step ahead, flattened to the player's height so that LookAt
		// turns only around the vertical axis.
		Vector3 direction =  transform.position + directionX + directionY; 
		
		direction.y = transform.position.y;
		transform.LookAt(direction);
        
		// Speed is in units per second; scaling it by deltaTime gives this frame's move along the
		// new facing.
		playerVelocity = transform.forward * speed * Time.deltaTime;
		
		characterController.Move(playerVelocity);
        
        // Floor turns 0.3 into 0 and -0.3 into -1; the next isAnyDirectionChange compares these
        // values.
        verticalDirection = Mathf.Floor(verticalInput);
        horizontalDirection = Mathf.Floor(horizontalInput);
       

			
	}
    
	void OnControllerColliderHit(ControllerColliderHit hit) {
			
	}

	/// <summary>
	/// Releasing while not dribbling clears the action and sends power 0, but the RPC still goes to
	/// all copies, and each one enters SHOOTING.
	/// </summary>
	private void shoot() {
            if(!dribbling){
                playerAction = PlayerAction.PLAYER_IDLE;
                shootPower = 0;    
            }
            
            photonView.RPC("doShootAction", PhotonTargets.All,shootPower);
    }
    
	/// <summary>
	/// Uses the same threshold as the kick in doPlayerActionsByPreAnalysis: more than 23% of the
	/// way into the clip.
	/// </summary>
	private bool checkShootAnimation() {
		if (playerAnimation[ANIMATION_SHOOT].normalizedTime > 0.23f){
			return true;
		}
		return false;
	}

	private bool checkPassAnimation() {
		
		if (playerAnimation[ANIMATION_PASS].normalizedTime > 0.23f){
			return true;
		}
		return false;		
	}
	private void shootMomentum() {
		if (ballController != null)
			ballController.shoot(shootPower * PLAYER_MAX_SHOOTING_POWER);
		shootPower = 0;
	}
	
	/// <summary>
	/// Needs dribbling and a candidate. Turns to the arrow's rotation, and on the master client
	/// kicks with 30000 * 0.001 = 30 power per unit of distance (50 units gives 1500) and ends
	/// dribbling. Every copy then clears the candidate, so the pass fires once.
	/// </summary>
	private void passMomentum() {
        
		if (dribbling) {
			if (passCandidatePlayer != null) {
				transform.rotation = playerPassArrow.transform.rotation;
				float distance = (passCandidatePlayer.transform.position - transform.position).magnitude;
				
				
					if (PhotonNetwork.isMasterClient)
                {                   
                        ballController.shoot(PLAYER_MAX_SHOOTING_POWER * distance * 0.001f);
                        setDribbling(false);
				}
				shootPower = 0;
				passCandidatePlayer = null;
			}
		}
	}
	
	/// <summary>
	/// Picks the teammate whose direction is closest to the player's facing by aiming the arrow at
	/// each teammate in turn, then leaves the arrow on the winner. Skips itself by object name and
	/// returns null when the team has no one else.
	/// </summary>
	private GameObject getPassCandidate() {
		GameObject candidate = null;
		float minAngle = 360;
		foreach(GameObject player in team.players) { //always for the local player team
			if (player.name != gameObject.name) {
				playerPassArrow.transform.LookAt(player.transform.position); //Point
				float angle = Quaternion.Angle(transform.rotation, playerPassArrow.transform.rotation);
				if(angle < minAngle) {
					minAngle = angle;
					candidate = player;
				}
			}
		}
		if (candidate != null) {
			playerPassArrow.transform.LookAt(candidate.transform.position); //Point
			return candidate;
		}
		return null;
	} 
    
	/// <summary>
	/// Sends the candidate's name and the arrow's rotation so every copy aims the same way; without
	/// a ball, a candidate or dribbling, the player just goes idle.
	/// </summary>
	private void pass() {
        
			if (ballController != null && passCandidatePlayer != null && dribbling) {
				photonView.RPC("doPassAction", PhotonTargets.All, passCandidatePlayer.name, playerPassArrow.transform.rotation);
            } else {
				playerAction = PlayerAction.PLAYER_IDLE;
			}  
	}
	

	/// <summary>
	/// Reads MatchController.getPlayerData's array on every copy of a player, before its Start.
	/// </summary>
	void OnPhotonInstantiate(PhotonMessageInfo info) {
		// Expects strings in this order: team name, PlayerType name, player name, then a fourth
		// value passed to registerPlayerOnRecords; Enum.Parse throws on an unknown type name.
		object[] data = photonView.instantiationData;
		type = (PlayerType)System.Enum.Parse(typeof(PlayerType), (string)data[1]);
		playerName = (string)data[2];
		// Ball ownership and passes travel by object name, so it must be the same on every client
		// and unique.
		name = playerName + "_" + photonView.viewID;
		MatchController.getTeam((string)data[0]).registerPlayer(gameObject);
		// team is not assigned in this method, so it must already refer to this player's team when
		// this line runs.
		initialPosition = team.obtainInitialPosition();
		MatchController.instance.registerPlayerOnRecords((string)data[3], playerName, (string)data[0]);
		// Only the local controlled player becomes MatchController.myPlayer.
		if (photonView.isMine && type == PlayerType.TYPE_CONTROLLED) {
			MatchController.instance.myPlayer = gameObject;
		}
	}

	[RPC]
	void setNewPlayerStatusOverNetwork(string newStatus) {
		status = (PlayerStatus)System.Enum.Parse(typeof(PlayerStatus), newStatus);
	}

	[RPC]
	void setPlayerDribbling(bool value) {
		dribbling = value;
	}

	[RPC]
	void doShootAction(float power) {
		shootPower = power;
		playerAction = PlayerAction.PLAYER_SHOOTING;
	}

	/// <summary>
	/// Update plays no pass animation of its own, so it starts here; passMomentum waits for it.
	/// </summary>
	[RPC]
	void doPassAction(string candidateName, Quaternion arrowRotation) {
		// GameObject.Find returns null when no object has that name, and passMomentum then does
		// nothing.
		passCandidatePlayer = GameObject.Find(candidateName);
		playerPassArrow.rotation = arrowRotation;
		playerAction = PlayerAction.PLAYER_PASSING;
		playerAnimation.CrossFade(ANIMATION_PASS);
	}

	/// <summary>
	/// Sends the RPC only when the value changes, so repeated calls add no traffic; the local field
	/// changes when the RPC runs here.
	/// </summary>
	public void setDribbling(bool value) {
		if (dribbling != value) {
			photonView.RPC("setPlayerDribbling", PhotonTargets.All, value);
		}
	}
    
	/// <summary>
	/// Status is always sent to all clients, including this one, even when it is unchanged.
	/// </summary>
	public void setNewStatus(PlayerStatus newStatus) {
        photonView.RPC("setNewPlayerStatusOverNetwork", PhotonTargets.All, newStatus.ToString());
		PreferencesController.log("[PLAYER] " + playerName + " status " + newStatus.ToString());
	}

	private void setStatusGoToInitialPosition() {
		setNewStatus (PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION);
	}

	/// <summary>
	/// Schedules setStatusGoToInitialPosition by name after waitSeconds, so this string must match
	/// that method's name.
	/// </summary>
	public void goToInitialPosition(float waitSeconds) {
		
		GameController.executeInSeconds (this, "setStatusGoToInitialPosition", waitSeconds);
		}

		/// <summary>
		/// Fallback that teleports a player still walking to its spot and marks it ready, with the
		/// same result as arriving within 2 units.
		/// </summary>
		public void onReturningDelay() {
		
		if(status == PlayerStatus.STATUS_GOING_TO_INITIAL_POSITION) {
			transform.position = initialPosition.position;
			playerAction = PlayerAction.PLAYER_IDLE;
			setNewStatus(PlayerStatus.STATUS_READY_TO_KICKOFF);
			PreferencesController.log("[PLAYER] Returning to position FORCED");
		} 
		}
	
	
	
	/// <summary>
	/// Takes one step: while the target is farther than 10 units, moves one frame at running speed
	/// toward it, otherwise stops; it must be called every frame to keep following.
	/// </summary>
	public void goToTarget(GameObject target) {
		PreferencesController.log("goTotarget:" + target.name);
		float distance = (target.transform.position - transform.position).magnitude; 
		
		if (distance > 10f) {
			playerAction = PlayerAction.PLAYER_RUNNING;
			transform.LookAt(target.transform.position);
			characterController.Move(transform.forward * PLAYER_RUNNING_SPEED  * Time.deltaTime);
		} else {
			playerAction = PlayerAction.PLAYER_IDLE;
			
		}
	}
}
