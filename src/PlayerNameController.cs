/*
 * Draws the name of each remote-controlled player on screen while the match is playing and the
 * game is active. Update converts the player's world position to a screen point every frame, and
 * OnGUI places the label from that point.
 */
using UnityEngine;

public class PlayerNameController : MonoBehaviour {

	public GameObject playerObj;
	
	public Vector3 position2D;
	
	public float labelLeft;
	
	public float labelTop;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI(){
		
		if(MatchController.instance.status == MatchStatus.MATCH_PLAYING)
		{
           if(GameController.instance.status == GameStatus.GAME_ACTIVE){

               if (GetComponent<PlayerController>().type == PlayerType.TYPE_REMOTE_CONTROLLED)
               {
                   GUI.skin.label.fontSize = 20;
                   GUI.skin.label.fontStyle = FontStyle.Bold;

                   string name = GetComponent<PlayerController>().playerName;
                   if (name.Length > 10)
                   {
                       name = name.Substring(0, 10);
                   }

                   // Screen points count y from the bottom and GUI rects count it from the top,
                   // hence Screen.height minus y. The label moves left four pixels per character,
                   // so a ten-character name shifts 40 pixels.
                   GUI.Label(new Rect(position2D.x+labelLeft- (name.Length * 4), Screen.height - position2D.y + labelTop, 160, 45), name);

               }
           }
		}
	}
	
	
	void Update () {

		position2D = Camera.main.WorldToScreenPoint (playerObj.transform.position);
	}

}
