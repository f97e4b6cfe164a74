using UnityEngine;

/// <summary>
/// Holds the round's state that the players, the splash camera and the timer read.
/// </summary>
public class GameStateController : MonoBehaviour {

	public static bool GamePlayIsFrozen;
	public static PlayerStats Android;
	public static bool Revealed;
	/// <summary>
	/// "none" during play, "reveal" during the reveal pause, then "human" or "android" once a side has won.
	/// </summary>
	public static string winner = "none";

	public PlayerStats[] Players;
	private bool revealShown;

	// Awake runs before any Start, so each player's Start already knows the android.
	void Awake () {
		Android = Players[new System.Random ().Next (Players.Length)];
		Android.Android = true;
	}

	// Update is called once per frame
	void Update () {
		// The first reveal pauses play; SplashScreenCam sets winner back to "none" after the pause.
		if (Revealed && !revealShown && winner.Equals ("none")) {
			winner = "reveal";
			revealShown = true;
		}
	}
}
