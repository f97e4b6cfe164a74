/*
 * Each frame, unless GameStateController.GamePlayIsFrozen is set, turns the object toward the look
 * stick, sets the Rigidbody2D velocity from the move stick, and updates the Animator's "moving"
 * and "strafing" flags. The player number from the tag selects input axes named
 * "P{n}MoveHorizontal", "P{n}LookVertical" and so on.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

	public float moveForce = 500;
	public float maxSpeed = 25;
	private Rigidbody2D _playerBody;
	public int player;
	private Quaternion defaultrotation;
	private Animator playerAnim;
	public static float MAXIMUMSPEED;


	public static float AndroidSpeedMod = 1.25f;

	// Use this for initialization
	void Start () {
		// This static is shared by every instance, and each instance's Start overwrites it with
		// its own maxSpeed.
		MAXIMUMSPEED = maxSpeed;
		defaultrotation = transform.rotation;
		_playerBody = GetComponent<Rigidbody2D>();
		// Any other tag leaves player at its inspector value, so the axis names are built from
		// that value instead.
		if (transform.tag.Equals ("Player1")) {
			player = 1;
		} else if (transform.tag.Equals ("Player2")) {
			player = 2;
		} else if (transform.tag.Equals ("Player3")) {
			player = 3;
		} else if (transform.tag.Equals ("Player4")) {
			player = 4;
		}
		playerAnim = GetComponent<Animator>();
		playerAnim.SetBool ("scanner", true);
		playerAnim.SetBool ("gun", false);
		playerAnim.SetBool ("trap", false);

	}
	
	// Update is called once per frame
	void Update () {
		if(GameStateController.GamePlayIsFrozen) {
			return;
		}
		Debug.Log ("moving and looking "+transform.tag+player);
		look();
		move();
		float angle;

		// Vector2.Angle returns 0 to 180 degrees. For example, velocity (1,0) with look (0,1)
		// gives 90, so the player counts as strafing when moving sideways to where it faces.
		angle = Vector2.Angle(_playerBody.velocity, new Vector2(Input.GetAxisRaw("P"+player+"LookHorizontal"), Input.GetAxisRaw("P"+player+"LookVertical")));
		playerAnim.SetBool ("strafing", angle >= 45 && angle < 135 );

		// Forced off when speed is 2 or less, or when both look axes lie within 0.2 of zero.
		if (Mathf.Sqrt(Mathf.Pow(_playerBody.velocity.x,2)+Mathf.Pow(_playerBody.velocity.y,2)) <= 2 || (Mathf.Abs(Input.GetAxisRaw("P"+player+"LookHorizontal"))< 0.2 && Mathf.Abs(Input.GetAxisRaw("P"+player+"LookVertical")) < 0.2)) {
			playerAnim.SetBool("strafing", false);
		}

	}

	void move() {
		Debug.Log (" called move "+transform.tag+player);
 		float MoveHorizontal = Input.GetAxis("P"+player+"MoveHorizontal");
		float MoveVertical = Input.GetAxis("P"+player+"MoveVertical");
		// Velocity is assigned directly rather than applied as a force. For example, an axis value
		// of 0.5 times 500 gives 250, which the next line clamps to maxSpeed, 25 by default.
		_playerBody.velocity = new Vector2(MoveHorizontal * moveForce, MoveVertical * moveForce);
		_playerBody.velocity = Vector2.ClampMagnitude (_playerBody.velocity, maxSpeed);

		playerAnim.SetBool("moving", Mathf.Sqrt(Mathf.Pow(_playerBody.velocity.x,2)+Mathf.Pow(_playerBody.velocity.y,2)) >= 2);
	}

	void look() {

		float horizontal = Input.GetAxis("P"+player+"LookHorizontal");
		float vertical = Input.GetAxis("P"+player+"LookVertical");

		if(horizontal != 0 || vertical != 0) {
			// Atan2 measures the angle from +x, and subtracting 90 points the local up axis along
			// the look direction. For example, look (1,0) gives z = -90.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Atan2(vertical,horizontal)*Mathf.Rad2Deg-90);		
		} else {
			transform.rotation = defaultrotation;
		}
	}

}
