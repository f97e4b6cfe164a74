/*
 * Reacts each frame to GameStateController.winner. "none" does nothing, and "reveal" freezes play
 * and shows the Reveal object for about three seconds before resuming. "human" or "android" moves
 * this camera to the matching win object and stops both timers.
 */
using UnityEngine;
using System.Diagnostics;

public class SplashScreenCam : MonoBehaviour {

	public GameObject Reveal;
	public GameObject AndWin;
	public GameObject HumWin;
	public GameObject Camera;
	public long delayTime = 5000;
	public long gameLength = 300000;
	private System.Diagnostics.Stopwatch watch;
	public System.Diagnostics.Stopwatch gamePlayTimer;
	// Use this for initialization
	void Start () {
		watch = new Stopwatch ();
		gamePlayTimer = new Stopwatch ();
		gamePlayTimer.Start ();
		// This disables the Camera component on the Camera field's object, while later code
		// enables the Camera on this object.
		Camera.GetComponent<Camera> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameStateController.winner.Equals ("none")) {
			return;
				} 
		if (GameStateController.winner.Equals ("reveal")) {
						PauseGame ();
				} 
		else 
		{
			GameOver();
				}
	}

	private void GameOver() {
		if (GameStateController.winner.Equals ("human")) {
						transform.GetComponent<Camera> ().enabled = true;
						// This places the camera 10 units toward negative z from the win object,
						// keeping it in view.
						transform.position = new Vector3 (HumWin.transform.position.x, HumWin.transform.position.y, HumWin.transform.position.z - 10.0f); 
						watch.Stop ();
			gamePlayTimer.Stop ();
				} 
		else if (GameStateController.winner.Equals ("android")) {
						transform.GetComponent<Camera> ().enabled = true;
						transform.position = new Vector3 (AndWin.transform.position.x, AndWin.transform.position.y, AndWin.transform.position.z - 10.0f); 
			watch.Stop ();
			gamePlayTimer.Stop ();
				}

	}

	private void PauseGame() {
		UnityEngine.Debug.Log ("Entered Pause Game");
		// The first call after a reveal finds the play timer running, so it freezes play and
		// starts the 3000 ms pause. Later calls wait until that time has elapsed, then reset
		// winner to "none" so Update stops calling this method.
		if (gamePlayTimer.IsRunning) {
			gamePlayTimer.Stop();
			watch.Reset();
			watch.Start();
			transform.GetComponent<Camera>().enabled = true;
			transform.position = new Vector3(Reveal.transform.position.x, Reveal.transform.position.y, Reveal.transform.position.z-10.0f);
			GameStateController.GamePlayIsFrozen = true;
				} 
		else if (watch.ElapsedMilliseconds >= 3000) {
						watch.Stop ();
						transform.GetComponent<Camera> ().enabled = false;
						GameStateController.winner = "none";
			GameStateController.GamePlayIsFrozen = false;
			gamePlayTimer.Start();
				}
	}
}
