using UnityEngine;
using System.Diagnostics;

public class PlayerStats : MonoBehaviour {
	/// <summary>
	/// Static, so it is not reset between rounds in the same session; it assumes three humans.
	/// </summary>
	public static int AliveHumans = 3;

	public bool Android;
	public int Health = 1;

	// Use this for initialization
	void Start () {
		UnityEngine.Debug.Log (transform.tag);
		UnityEngine.Debug.Log (GameStateController.Android == null);
		UnityEngine.Debug.Log (!GameStateController.Android.Equals ("Foo"));

		UnityEngine.Debug.Log (transform.GetComponent<PlayerStats> ());

		// Start must run after GameStateController.Android is assigned, otherwise this throws; the
		// android gets triple health.
		if (GameStateController.Android.Equals (transform.GetComponent<PlayerStats> ())) {

			Health = Health * 3;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void TakeDamage(int damageDealt) {
		Health = Health - damageDealt;
		// Only the hit that takes health to zero kills, as a destroyed human stays until the frame ends.
		if (Health <= 0 && 0 < Health + damageDealt) {
						Death ();
				}
		// Any damage to the android reveals it, even damage that kills it.
		if (transform.gameObject.tag.Equals((GameStateController.Android.tag))) 
				{
			GameStateController.Revealed = true;
				}
	}

	private void Death() {
		// The android object is not destroyed here; only a human's death removes its object.
		if (Android) {
			GameStateController.winner = "human";
				} 
		else 
		{
						GetComponent<Movement>().enabled = false;
			Destroy(gameObject);
			AliveHumans--;
			if(AliveHumans <= 0)
			GameStateController.winner = "android";
				}

	}

}
