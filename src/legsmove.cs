/*
 * Each frame, copies the parent Animator's moving and strafing flags onto this object's Animator
 * as walking and strafing, and while the parent moves plays this object's AudioSource, blocking
 * replays until timetowait milliseconds pass.
 */
using UnityEngine;
using System.Diagnostics;

public class legsmove : MonoBehaviour {

	private Rigidbody2D parent;
	private int player;
	private bool allowplay;
	/// <summary>
	/// Milliseconds, compared with the stopwatch's elapsed count.
	/// </summary>
	public float timetowait = 1000;
	private Stopwatch stopwatch;
	// Use this for initialization
	void Start () {
		allowplay = true;
		stopwatch = new Stopwatch();
		parent = transform.parent.GetComponent<Rigidbody2D>();



	}

	// Update is called once per frame
	void Update () {
        if (!allowplay && stopwatch.IsRunning)
        {
            var time = stopwatch.ElapsedMilliseconds;
            if (time >= timetowait)
            {
                allowplay = true;
                // Reset also stops the stopwatch; the next play restarts it from zero.
                stopwatch.Reset();
            }
        }
        transform.GetComponent<Animator>().SetBool("walking", transform.parent.GetComponent<Animator>().GetBool("moving"));
        transform.GetComponent<Animator>().SetBool("strafing", transform.parent.GetComponent<Animator>().GetBool("strafing"));
		if (transform.parent.GetComponent<Animator> ().GetBool ("moving") && allowplay) {
			transform.GetComponent<AudioSource>().Play();
			this.stopwatch.Start();
			allowplay = false;
		}

	}
}
