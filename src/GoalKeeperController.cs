/*
 * Drives a goalkeeper as a state machine over GoalKeeperAction, while a separate GoalKeeperMode
 * decides whether it may go for the ball. FixedUpdate measures how far the ball is from the
 * keeper's home point and switches a DEFENSIVE keeper to stealing; Update then runs the handler
 * for the current action, moving the transform directly and cross-fading legacy animations. A ball
 * collision while defending or stealing starts the catch, rise and pass chain. After that the
 * keeper runs home and regains DEFENSIVE mode two seconds later through
 * GameController.executeInSeconds.
 */
using UnityEngine;

public class GoalKeeperController : MonoBehaviour {

    public GoalKeeperAction goalKeeperAction;
    /// <summary>
    /// Must match clip names in the Animation component, because CrossFade and IsPlaying look clips
    /// up by these strings.
    /// </summary>
    public const string ANIMATION_RUN                           = "corriendo";
    public const string ANIMATION_IDLE                           = "reposo";

    public const string ANIMATION_DEFEND_IDLE                   = "portero_guardia_reposo";
    public const string ANIMATION_DEFEND_RIGHT                  = "portero_guardia_derecha";
    public const string ANIMATION_DEFEND_LEFT                   = "portero_guardia_izquierda";

    public const string ANIMATION_DEFEND_JUMP_RIGHT_HIGH        = "portero_despeje_lateral_derecho_alto";
    public const string ANIMATION_DEFEND_JUMP_RIGHT_LOW         = "portero_despeje_lateral_derecho_raso";
    public const string ANIMATION_DEFEND_JUMP_LEFT_HIGH         = "portero_despeje_lateral_izquierdo_alto";
    public const string ANIMATION_DEFEND_JUMP_LEFT_LOW          = "portero_despeje_lateral_izquierdo_raso";

    public const string ANIMATION_CATCH_BALL                    = "portero_parada_frontal_rasa";
    public const string ANIMATION_RISE_BALL                     = "portero_levanta_balon";
    public const string ANIMATION_PASS_BALL                     = "portero_saque_mano_alto";

    public GoalKeeperMode mode;
    public TeamManager teamObj;

    public Transform initialPosition;
    GameObject ball;
    public float distanceFromBall;
    public float distanceFromInitialPosition;

    public GameObject passCandidate;

    public Transform rightHand;

    /// <summary>
    /// Compared with distanceFromBall, which is measured from initialPosition, not from the keeper.
    /// </summary>
    public float stoleBallRatio                                 = 150f;
    public float maximunDistanceFromInitialPosition             = 10;
    public float speed                                          = 200f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The ball can be missing when the match starts, so it is looked up again until it is
        // found, and the keeper waits until then.
        if (!ball) {
            ball = MatchController.instance.getBall();
        }
        if (!ball) return;

        // State Machine
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_DEFENDING)              { setDefendingAction();         }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_STOLING_BALL)           { setStoleBallAction();         }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_IDLE)                   { setIdleAction();              }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_CATCHING_BALL)          { setCatchingBallAction();      }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_RISING_BALL)            { setRiseBallAction();          }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_PASSING_BALL)           { setPassBallAction();          }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_GO_TO_INITIAL_POSITION) { setGoToInitialPosition();     }
        if (goalKeeperAction == GoalKeeperAction.GOALKEEPER_JUMP_LEFT_LOW)          { setJumpLeftLowAction();       }

        // Reset
        if (MatchController.instance.status == MatchStatus.MATCH_KICKOFF) {
            // While the match is at kickoff, this forces defending and DEFENSIVE mode every frame,
            // overriding whatever the handlers above chose.
            setAction(GoalKeeperAction.GOALKEEPER_DEFENDING);
            setMode(GoalKeeperMode.DEFENSIVE);
        }

	}

    void FixedUpdate() {
        if (!ball) {
            ball = MatchController.instance.getBall();
        }
        if (!ball) return;
        
        // Ball distance control
        distanceFromBall                    = (ball.transform.position - initialPosition.transform.position).magnitude;
        distanceFromInitialPosition         = (initialPosition.position - transform.position).magnitude;
        
        // Stole control
        if (mode == GoalKeeperMode.DEFENSIVE &&                                     // Goalkeeper behaviour (Offensive, Defensive)
            distanceFromBall < stoleBallRatio &&                                   // If the ball is close enought to be stoled
            distanceFromInitialPosition < maximunDistanceFromInitialPosition) {    // If the goalkeper is not too far from home
            // With the defaults, the ball must be within 150 of home and the keeper within 10 of
            // home; beyond 10 stealing is not re-triggered, so the fall back to defending in
            // setStoleBallAction holds.
            if (ball.GetComponent<BallController>().playerOwner != null) {    // Stole control if someone has the ball
                if (ball.GetComponent<BallController>().playerOwner.GetComponent<PlayerController>().team.team != this.teamObj.team) {    // If the ball owner is from different team
                    setAction(GoalKeeperAction.GOALKEEPER_STOLING_BALL);   // Goalkeeper can stole the ball
                }
            } else {                                                        // If no one has the ball and the distance is close enought, Goalkeeper goes for the ball
                setAction(GoalKeeperAction.GOALKEEPER_STOLING_BALL);   // Goalkeeper can stole the ball
            }
        }
    }

    void setDefendingAction() {
        // A 1-unit tolerance decides between standing at home and running back; only at home does
        // the keeper face the ball, turning about the vertical axis alone.
        if (distanceFromInitialPosition > 1) {
            setAction(GoalKeeperAction.GOALKEEPER_GO_TO_INITIAL_POSITION);
        } else {
            transform.LookAt(new Vector3(ball.transform.position.x, transform.position.y, ball.transform.position.z));
            setAnimation(ANIMATION_DEFEND_IDLE);
        }
    }

    void setStoleBallAction() {
        // Moves along its facing at speed units per second; reaching
        // maximunDistanceFromInitialPosition ends the chase and falls back to defending, which
        // then sends it home.
        transform.LookAt(new Vector3(ball.transform.position.x, transform.position.y, ball.transform.position.z));
        if (distanceFromInitialPosition < maximunDistanceFromInitialPosition) {
            setAnimation(ANIMATION_RUN);
            transform.position      += transform.forward * speed * Time.deltaTime;
        } else {
            setAnimation(ANIMATION_DEFEND_IDLE);
            setAction(GoalKeeperAction.GOALKEEPER_DEFENDING);
        }
    }

    void setJumpLeftLowAction() {
        if (!isAnimating(ANIMATION_DEFEND_JUMP_LEFT_LOW))   { setAnimation(ANIMATION_DEFEND_JUMP_LEFT_LOW); }
        // Slides left at 20 units per second during the first 45% of the clip and returns to
        // defending once the clip is 98% done.
        if (animation[ANIMATION_DEFEND_JUMP_LEFT_LOW].normalizedTime < 0.45f) { transform.position     -= transform.right * Time.deltaTime * 20; }
        if (animation[ANIMATION_DEFEND_JUMP_LEFT_LOW].normalizedTime > 0.98f) { setAction(GoalKeeperAction.GOALKEEPER_DEFENDING); }
    }

    void setCatchingBallAction() {
        if (mode != GoalKeeperMode.OFFENSIVE) {
            setMode(GoalKeeperMode.OFFENSIVE);
        }
        
        // OnCollisionEnter starts the catch clip; once it stops playing, the keeper lifts the
        // ball.
        if (!isAnimating(ANIMATION_CATCH_BALL)) {
            setAnimation(ANIMATION_RISE_BALL);
            setAction(GoalKeeperAction.GOALKEEPER_RISING_BALL);
        }
    }

    void setRiseBallAction() {
        if (!isAnimating(ANIMATION_RISE_BALL)) {
            setAnimation(ANIMATION_PASS_BALL);
            setAction(GoalKeeperAction.GOALKEEPER_PASSING_BALL);
            // The pass target is picked once, as the throw starts, and then reused on every frame
            // of setPassBallAction.
            passCandidate                    = getBestPassCandidate();
        }
    }

    GameObject getBestPassCandidate() {
        // Picks the nearest member of teamObj.players by straight-line distance; with no players,
        // the object named field becomes the target.
        if (this.teamObj.players.Count > 0) {
            GameObject bestCandidate            = this.teamObj.players[0];
            float shortestDistance              = (bestCandidate.transform.position - transform.position).magnitude;
            foreach (GameObject player in this.teamObj.players) {
                float distance                  = (player.transform.position - transform.position).magnitude;
                if (distance < shortestDistance) {
                    bestCandidate   = player;
                    shortestDistance    = distance;
                }
            }
            return bestCandidate;
        } else {
            return GameObject.Find("field");
        }
    }

    void setPassBallAction() {
        transform.LookAt(passCandidate.transform.position);
        // Past 63% of the throw clip, the ball is released, lifted to height 85 and pushed along
        // the keeper's facing, on every Update while that holds. Thrust is half the distance with
        // a floor of 300: 400 away gives 200, raised to 300; 1000 away gives 500.
        if (animation[ANIMATION_PASS_BALL].normalizedTime > 0.63f) {
            float distance      = (passCandidate.transform.position - transform.position).magnitude;
            float thrust        = distance * 0.5f;
            if (thrust < 300) {
                thrust          = 300;
            }
            ball.GetComponent<BallController>().drop();
            ball.rigidbody.MovePosition(new Vector3(ball.transform.position.x, 85, ball.transform.position.z));
            ball.rigidbody.AddForce(transform.forward.x * thrust, 20, transform.forward.z * thrust);
        }
        if (!isAnimating(ANIMATION_PASS_BALL)) {
            setAction(GoalKeeperAction.GOALKEEPER_GO_TO_INITIAL_POSITION);
            // setDefensiveMode is called by its name string after 2 s; until then the keeper stays
            // OFFENSIVE, so FixedUpdate does not send it after the ball.
            GameController.executeInSeconds(
                this,
                "setDefensiveMode",
                2f
                );
        }
    }

    void setGoToInitialPosition() {
        if (distanceFromInitialPosition > 1) {
            transform.LookAt(initialPosition.transform.position);
            // Full speed when more than 10 from home, half speed between 1 and 10, and defending
            // once within 1.
            if (distanceFromInitialPosition > 10) {
                transform.position += transform.forward * speed * Time.deltaTime;
            } else {
                transform.position += transform.forward * speed * Time.deltaTime * 0.5f;
            }
            setAnimation(ANIMATION_RUN);
        } else {
            setAction(GoalKeeperAction.GOALKEEPER_DEFENDING);
        }
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.collider.gameObject.tag == "Ball") {
            // Only a defending or stealing keeper takes the ball; in any other action the
            // collision is ignored here.
            if (this.getAction()  == GoalKeeperAction.GOALKEEPER_DEFENDING || this.getAction()  == GoalKeeperAction.GOALKEEPER_STOLING_BALL) {
                collision.collider.gameObject.GetComponent<BallController>().requestSetOwner(this.gameObject);
                setAnimation(ANIMATION_CATCH_BALL);
                setAction(GoalKeeperAction.GOALKEEPER_CATCHING_BALL);
                setMode(GoalKeeperMode.OFFENSIVE);
            }
        }
    }

    #region Utility functions
    void setIdleAction() {
        // Runs every frame while idle and keeps the mode NEUTRAL, which also turns off the steal
        // check in FixedUpdate.
        setMode(GoalKeeperMode.NEUTRAL);
        setAnimation(ANIMATION_IDLE);
    }

    public void setAction(GoalKeeperAction action) {
        this.goalKeeperAction   = action;
    }

    public GoalKeeperAction getAction() {
        return this.goalKeeperAction;
    }

    public void setAnimation(string animationName) {
        this.GetComponent<Animation>().CrossFade(animationName);
    }

    public bool isAnimating(string animationName) {
        return this.GetComponent<Animation>().IsPlaying(animationName);
    }

    void setMode(GoalKeeperMode newMode) {
        this.mode   = newMode;
    }

    void setDefensiveMode() {
        setMode(GoalKeeperMode.DEFENSIVE);
    }
    #endregion
}
