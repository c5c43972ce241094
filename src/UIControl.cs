using UnityEngine;

/// <summary>
/// NGUI panels of the match: HUD, scoreboard, notices, end screen and exit window. A notice hides
/// itself after NOTIFICATION_SECONDS, and the end of the kickoff notice starts play.
/// </summary>
public class UIControl : MonoBehaviour {

	public const int NOTIFICATION_STATUS_GOAL		= 0;
	public const int NOTIFICATION_STATUS_OWNGOAL	= 1;
	public const int NOTIFICATION_STATUS_KICKOFF	= 2;
	public const float NOTIFICATION_SECONDS			= 3;

	public GameObject hud;
	public GameObject scoreBoard;
	public UILabel scoreBoardLabel;
	/// <summary>The goal, own goal and kickoff notices, in the order of the constants.</summary>
	public GameObject[] notifications;
	public GameObject scoreNotification;
	public UILabel scoreNotificationLabel;
	public GameObject endScreen;
	public UILabel endScreenLabel;
	public GameObject exitWindow;
	public GameObject transition;

	public void showHUD(bool show) {
		hud.SetActive(show);
	}

	public void showScoreBoard(bool show) {
		scoreBoardLabel.text = getScoreText();
		scoreBoard.SetActive(show);
	}

	public void showNotification(int notification) {
		for (int i = 0; i < notifications.Length; i++) {
			notifications[i].SetActive(i == notification);
		}
		GameController.executeInSeconds(this, "hideNotifications", NOTIFICATION_SECONDS);
		if (notification == NOTIFICATION_STATUS_KICKOFF) {
			GameController.executeInSeconds(MatchController.instance, "onKickOffNotice", NOTIFICATION_SECONDS);
		}
	}

	void hideNotifications() {
		foreach (GameObject notification in notifications) {
			notification.SetActive(false);
		}
		scoreNotification.SetActive(false);
	}

	public void showScoreNotification(bool show) {
		scoreNotificationLabel.text = getScoreText();
		scoreNotification.SetActive(show);
	}

	public void showMatchEndScreen() {
		endScreenLabel.text = getScoreText();
		endScreen.SetActive(true);
	}

	/// <summary>
	/// Shows the exit window in place of the caller's panel, if one is given.
	/// </summary>
	public void exitWindowShow(GameObject caller) {
		if (caller != null) caller.SetActive(false);
		exitWindow.SetActive(true);
	}

	void onExitConfirm() {
		GameController.exitGame();
	}

	/// <summary>
	/// Covers the screen with the transition panel and leaves: END_OF_MATCH once the match has
	/// ended (its result is stored already), ABANDON before.
	/// </summary>
	public static void exitTransition(bool show) {
		UIControl ui = GameController.instance.uiController;
		ui.exitWindow.SetActive(false);
		ui.transition.SetActive(show);
		if (MatchController.instance.status == MatchStatus.MATCH_WAITING_FOR_CLOSE) {
			GameController.instance.exitGameActions(FinishReason.END_OF_MATCH);
		} else {
			GameController.instance.exitGameActions(FinishReason.ABANDON);
		}
	}

	string getScoreText() {
		TeamManager local = MatchController.instance.localTeam;
		TeamManager visiting = MatchController.instance.visitingTeam;
		return local.shortName + " " + local.score + " - " + visiting.score + " " + visiting.shortName;
	}
}
