/*
 * Moves the player to the right every unpaused frame at currentRunningSpeed. The vertical step in
 * verticalMovement is written by the State components. Each frame it casts rays for ground and for
 * low overhead blocks and hands the results to PlayerStateMachine as hitGround and hitCeiling,
 * which its LateUpdate reads the same frame. Every unpaused frame's position also goes into a
 * 1000-slot ring buffer that Pursuer scans to copy the player's height. Reward methods change
 * speed, key and decoy fields, and play sounds from audios by fixed index. OnGUI draws the decoy
 * helmet and the decoy-used animation.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public AStatus				aStatus;
	public JStatus				jStatus;
	public bool 				controllable = true;
	public bool 				collidingWithObstacle;
	public GameObject			plane;
	
	public float				runningSpeed;
	public float				currentRunningSpeed;   // current speed
	/// <summary>
	/// Copied into runningSpeed in Start. SpeedBoost and ResetSpeedBoosts change runningSpeed, not
	/// this field, so Pursuer's RubberBanding, which reads this value, does not follow speed
	/// boosts.
	/// </summary>
	public float				runningSpeedBase;   // initial speed (current speed for rubberbanding)
	
	public float				diggingDuration;
	
	public float				horizontalMovement;
	public float				verticalMovement;
	
	private float				distanceToGround;

	private GameController		GC;
	private GUIController		GUIC;
	private float				diggingTime;
	
	// for jumping FORCE mechanism
	public float 				jumpAirTime;
	public int					jumpHoldCounterMax;
	public int					jumpHoldCounter;
	private bool 				apexReached;
	
	// for jumping SPEED mechanism
	public float 				longJumpAirTime;
	public float 				highJumpAirTime;
	
	// for sliding
	public float 				slideSpeedMod;  // In sliding use relative speed directly
	public float 				dashTime;  // Time duration of a dash
	private bool				lastJumpDashed;

	private float 				slideStartTime;  // time stamp time of last Keydown
	public float 				slideTime;  // max duration of a SlideS

	private int					ClimbCounter = 0;
	
	// Obstacle collision
	public GameObject			lastObstacle;
	
	/// <summary>
	/// Ring buffer written once per unpaused Update. Pursuer walks it by index with wraparound at
	/// 1000 to find the player's height at the pursuer's x.
	/// </summary>
	public Vector3[] 			playerPositions;  // holds information about player positions (used to calibrate punisher position)
	/// <summary>
	/// The next slot to write. It wraps from 1000 back to 0 in RecordPosition.
	/// </summary>
	public int 					playerPositionsIndex;
	/// <summary>
	/// Counts how many 1.1× multiplications are applied to runningSpeed, so ResetSpeedBoosts can
	/// divide out exactly that many.
	/// </summary>
	public int					speedBonusCounter;
	
	// active power ups (section 2)
	private float				roundAirMovementStartTime;
	private float				roundAirMovementTime;  // dash
	public GameObject			rock;
	public bool					hasKey;
	public bool					hasLive;
	public int					bonusItem;
	public Texture texHelmet;

	// needed for complex animation
	private AStatus tempStatus;

	// Better jumping
	public float raisingGravity = 4.0f;
	public float basicGravity = 2.0f;
	public float gravity = 2;

	public float jumpForce = 0.4f;
	public float longJumpForce = 0.6f;
	public float longJumpSpeedMod = 2.0f;
	public float highJumpForce = 0.8f;
	public float highJumpSpeedMod = 0.5f;

	private bool dashing;
	private float lastDashTime;

	private PlayerStateMachine pSM;
	private bool isGrounded;
	private bool isStuck; // Player between two obstacles

	private int obstacles;
    public GameObject dust;
    public GameObject dustObj;
    public GameObject happyFox, sadFox;

	/// // // // // // // // // // // /// // // // / // // // // // // // // // /// // // //

	private void Start () 
	{
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		GUIC = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GUIController>();
		pSM = GetComponent<PlayerStateMachine>();

		// The ground rays in IsGrounded use this half-height as their length, so they reach only
		// to the bottom of the collider's bounds.
		distanceToGround = collider.bounds.extents.y;
		runningSpeed = runningSpeedBase;
		currentRunningSpeed = runningSpeed;

		// FillFirstPositions fills slots 0–9 and writing starts at 10, so early backward searches
		// by Pursuer find real x values (0 to 1.8 at height 4) rather than zero vectors.
		playerPositions = new Vector3[1000];  // reserve enough for 1000 frames
		playerPositionsIndex = 10;  // remove offset with this, so that we are not checking for negative indexes (we have protected by going to 999 if too small)
		FillFirstPositions();
        dust = Instantiate(dustObj, Vector3.zero, Quaternion.identity) as GameObject;

		// The decoy is carried between levels through GameController; GetLive sets GC.hasLive to
		// 1.
		if(GC.hasLive == 1)
		{
			hasLive = true;
		}
	} // ********************************************************************************

	private void FillFirstPositions()  // to avoid errors in beginning of levels (punisher is always at negative indexes)
	{
		for(int i = 0; i < 10; i++)
		{
			// For example, i = 3 stores (0.6, 4, 0); consecutive slots are 0.2 apart in x.
			playerPositions[i] = new Vector3(i * 0.2f, 4, 0);
		}
	}
	
	private void FixedUpdate() // to ensure all players (and computers) always behave equally
	{       
		// The apex check runs at the fixed physics rate while jumping; CheckGravity subtracts a
		// constant 0.03 step for rising instead of using deltaTime.
		if(pSM.currState == States.Jump)
			CheckApex();
	} // ********************************************************************************

	private void Update () 
	{
		// Order matters: the snap runs first so the ground and ceiling rays start from the
		// corrected height. The flags are then handed to the state machine before its LateUpdate.
		// ResetValues clears hitGround on every state change, and this line restores it the next
		// frame.
		SnapToGround (); // rigidbody have a few problems
		isGrounded = IsGrounded();
		isStuck = IsStuck();

		pSM.hitGround = isGrounded;
		pSM.hitCeiling = isStuck;

		if(!GC.gamePause)
		{
			RecordPosition();

			// The same per-frame distance (speed × deltaTime) is written into the rigidbody
			// velocity and also applied with Translate. verticalMovement is used as-is, so State
			// components set it as a per-frame displacement.
			horizontalMovement = currentRunningSpeed * Time.deltaTime;
			rigidbody.velocity = new Vector3(horizontalMovement, verticalMovement, 0);
			Debug.DrawRay(transform.position,Vector3.right * horizontalMovement, Color.red, 10);
			Debug.DrawRay(transform.position,Vector3.up * verticalMovement, Color.green, 10);
			Debug.DrawRay(transform.position, rigidbody.velocity, Color.yellow, 10);
			transform.Translate(horizontalMovement,verticalMovement,0);
		}
		else
		{
			// While paused, velocity is zeroed and nothing is recorded, so the position buffer
			// does not fill with copies of one position.
			rigidbody.velocity = Vector3.zero;
		}
		
		// Counts down from 1 (set by StartLooseDecoyAnimation) to 0 over about one second; OnGUI
		// uses 1 − animatingDecoy as the lerp factor.
		if (animatingDecoy > 0)
		{						
			animatingDecoy -= Time.deltaTime;
		}
	} // ********************************************************************************

	private void SnapToGround()
	{
		// Any height below 3.5 is forced to 4.28 in one step; x and z are left unchanged.
		if(transform.position.y < 3.5f)
		{
			Vector3 controlPos = transform.position;
			controlPos.y = 4.28f;
			transform.position = controlPos;
		}
	} // ********************************************************************************

	public void AddObstacle()
	{
		// The number of obstacle contacts currently counted; RemoveObstacle clears hitWall only
		// when this count returns to exactly 0.
		obstacles += 1;
	} // ********************************************************************************
    public void PlayDustAnimation()
    {
        // The dust object is created once in Start and reused; each landing moves it 0.7 above the
        // player and restarts its animation.
        dust.transform.position = transform.position + Vector3.up * 0.7f;
        dust.GetComponent<Dust>().StartAnimation();
    }
	public void RemoveObstacle()
	{
		obstacles -= 1;

		// Clearing hitWall lets PlayerStateMachine leave Climb, which changes to Run as soon as
		// hitWall is false.
		if(obstacles == 0 && collidingWithObstacle)
			pSM.hitWall = false;
	} // ********************************************************************************
	
	public void Dig()
	{
		aStatus = AStatus.Digging;
	} // ********************************************************************************

	private void RecordPosition()
	{
		// Writes the position first, then advances the index. At index 0 the previous slot is not
		// read, so movementSinceLastFrame keeps its earlier value for that frame.
		playerPositions[playerPositionsIndex] = transform.position;

		if(playerPositionsIndex > 0)
		{
			movementSinceLastFrame = (transform.position - playerPositions[playerPositionsIndex - 1]).x;
		}

		playerPositionsIndex += 1;

		if(playerPositionsIndex == 1000)
		{
			playerPositionsIndex = 0;
		}
	} // ********************************************************************************

	public bool IsJumping()
	{
		return (pSM.currState == States.Jump);
	} // ********************************************************************************
	
	public bool IsFalling()
	{
		return (pSM.currState == States.Fall);
	} // ********************************************************************************

	private void CheckApex()
	{
		// This only predicts the next vertical value and does not store it. For example,
		// verticalMovement 0.05 with raisingGravity 4 gives 0.05 − 0.12 = −0.07, so jumpApex is
		// set and the machine changes from Jump to Fall.
		float newYvel = CheckGravity();
	
		if(IsJumping() && newYvel < 0)
		{
			pSM.jumpApex = true;
		}
	}

	private float CheckGravity()
	{
		float tempVerticalMovement = verticalMovement;

		// When grounded the prediction is 0, so no apex can be flagged. In states other than Jump
		// and Fall the value is returned unchanged.
		if(!isGrounded)
		{
			if(IsJumping())
				tempVerticalMovement -= raisingGravity * 0.03f;
			else if(IsFalling())
				tempVerticalMovement -= gravity * Time.deltaTime;
		}
		else // is grounded
		{
			tempVerticalMovement = 0;
		}

		return tempVerticalMovement;
	}

	/// // // // // // // // // // // /// // // // / // // // // // // // // // /// // // //

	public bool IsGrounded()
	{
		// Casts three downward rays at x offsets +0.35, 0 and −0.7 and returns true on the first
		// hit, so a ledge under any of the three points counts as ground.
		LayerMask layerMask = 5120;

		bool isGrounded = false;
		
		isGrounded = Physics.Raycast(transform.position + Vector3.right * 0.35f, -Vector3.up , distanceToGround, layerMask);
		
		if(isGrounded)
			return isGrounded;
		
		isGrounded = Physics.Raycast(transform.position , -Vector3.up , distanceToGround, layerMask);
		
		if(isGrounded)
			return isGrounded;
		
		return Physics.Raycast(transform.position - Vector3.right * 0.7f , -Vector3.up , distanceToGround, layerMask);
	} // ********************************************************************************
	
	/// <summary>
	/// Casts three upward rays of length 0.7 at x offsets +0.7, 0 and −0.7. A hit counts only if
	/// the struck GameObject has one of the two clone names; any other overhead hit is ignored and
	/// the next ray is tried. A true result becomes hitCeiling, which sends Run into Crouch.
	/// </summary>
	public bool IsStuck()
	{
		LayerMask layerMask = 5120;
		
		bool isStuck = false;
		
		RaycastHit hit;

		// Front
		isStuck = Physics.Raycast(transform.position + Vector3.right * 0.7f, Vector3.up , out hit, 0.7f, layerMask);

		if(isStuck)
		{
			if(hit.collider.gameObject.name == "BlockSlideLong(Clone)" || hit.collider.gameObject.name == "BlockObstacleLong(Clone)")
				return isStuck;
		}

		// Center
		isStuck = Physics.Raycast(transform.position, Vector3.up , out hit, 0.7f, layerMask);

		if(isStuck)
		{
			if(hit.collider.gameObject.name == "BlockSlideLong(Clone)" || hit.collider.gameObject.name == "BlockObstacleLong(Clone)")
				return isStuck;
		}

		// Back
		isStuck = Physics.Raycast(transform.position - Vector3.right * 0.7f , Vector3.up , out hit, 0.7f, layerMask);

		if(isStuck)
		{
			if(hit.collider.gameObject.name == "BlockSlideLong(Clone)" || hit.collider.gameObject.name == "BlockObstacleLong(Clone)")
				return isStuck;
		}

		return false;
	} // ********************************************************************************

	public void ColliderRedimension()
	{
		SphereCollider collider = gameObject.GetComponent<SphereCollider> ();
		// Slide.Starting shrinks the sphere to radius 0.1, and Slide.Ending restores 0.7 through
		// ColliderNormalDimension.
		collider.radius = 0.1f;
	}

	public void ColliderNormalDimension()
	{
		SphereCollider collider = gameObject.GetComponent<SphereCollider> ();
		collider.radius = 0.7f;
	}

	public void UpdateSpeed()
	{
		// Update moves the player by currentRunningSpeed, not runningSpeed, so every change to
		// runningSpeed takes effect only through this copy.
		currentRunningSpeed = runningSpeed;
	}
	public void SpeedBoost(int num)
	{
		GC.GetComponent<Log>().WriteToLog("REW: Speed Boost");

		if(GC.rewVisual)
			audios[3].Play();

		// Each step multiplies by 1.1, so num = 2 from 10 gives 12.1 and adds 2 to the counter.
		// With num ≤ 0 the speed is unchanged, but the log entry and sound still happen.
		for(int i = 0; i<num; i++)
		{
			speedBonusCounter++;
			runningSpeed *= 1.1f;
		}

		UpdateSpeed();
	}
	public void GetBonusItem()
	{
		GC.GetComponent<Log>().WriteToLog("REW: Bonus Item");

		if(GC.rewVisual)
			audios[0].Play();

		bonusItem ++;
	}
	public void GotKey(bool visible)
	{
		GC.GetComponent<Log>().WriteToLog("REW: Key");

		if(GC.rewVisual && visible)
			audios[2].Play();

		// The key counts as held even when visible is false; only the rock's visibility follows
		// the argument.
		hasKey = true;
		rock.SetActive(visible);
	}
	public void DeleteKey()
	{
		hasKey = false;
		rock.SetActive(false);
	}
	public void GetLive()
	{
		GC.GetComponent<Log>().WriteToLog("REW: Decoy");

		if(GC.rewVisual)
			audios[1].Play();

		hasLive = true;
		GC.hasLive = 1;
	}
	public void ResetSpeedBoosts()
	{
		// Undoes the boosts by dividing once per counted boost: 12.1 / 1.1 / 1.1 returns to 10,
		// within float rounding.
		for(int i = 0; i < speedBonusCounter; i++)
		{
			runningSpeed /= 1.1f;
		}

		speedBonusCounter = 0;

		UpdateSpeed();
	}
	public void DeleteKeyInSeconds(float time)
	{
		// Started by method name. Repeated calls run independently, and each clears the key after
		// its own delay, including a key picked up in between.
		StartCoroutine("DeleteKeyIn", time);
	}
	private IEnumerator DeleteKeyIn(float time)
	{
		yield return new WaitForSeconds(time);
		
		hasKey = false;
		rock.SetActive(false);
	}

	public void BlockDestroyed()
	{
		RemoveObstacle();
		audios[8].Play();
	}

	public void HappyFox()
	{
		Vector3 newPos = transform.position;

        // Level index 4 puts the player at y 5.18 and every other level at 4.18; z is −0.6 in both
        // cases.
        if (Application.loadedLevel == 4)
            newPos.y = 5.18f;
        else
            newPos.y = 4.18f;

		newPos.z = -0.6f;
		
		transform.position = newPos;

		Instantiate(happyFox, transform.position - Vector3.up * 0.1f, transform.rotation);
	}

	public void SadFox()
	{
		Vector3 newPos = transform.position;
		
		newPos.y = 4.18f;
		newPos.z = -0.6f;
		
		transform.position = newPos;

		GC.chicken.GetComponent<Chicken>().audios[1].Play();

		Instantiate(sadFox, transform.position - Vector3.up * 0.15f, transform.rotation);
	}

	
	/// // // // // // // // // // // /// // // // / // // // // // // // // // /// // // //
	
	private void OnGUI()
	{
		GUI.skin = GC.skin;

		// The helmet icon shows only while a decoy is held, the game is unpaused and the play type
		// is Normal.
		if(hasLive && !GC.gamePause && GC.playType == PlayType.Normal)
		{
			GUI.Label(new Rect(ScW(2), ScH(20), ScW(10), ScH(10)), texHelmet);
		}

		if(animatingDecoy > 0)
		{
			// Example at animatingDecoy 0.5 (t = 0.5): additionalSize is 5 and the base position
			// is 26% of width and 35% of height. The text is drawn at 26% / 55%; the image is 15%
			// in size and shifted left by 2.5%, to 23.5%.
			float additionalSize = Mathf.Lerp(0, 10, 1 - animatingDecoy);

			// text
			GUI.Label(new Rect(ScW(Mathf.Lerp(2, 50, 1 - animatingDecoy)), ScH(Mathf.Lerp(20, 50, 1 - animatingDecoy) + 20), ScW(10), ScH(10)),"Decoy used!", "GoodJump");

			// image
			GUI.Label(new Rect(ScW(Mathf.Lerp(2, 50, 1 - animatingDecoy) - additionalSize / 2), ScH(Mathf.Lerp(20, 50, 1 - animatingDecoy)), ScW(10 + additionalSize), ScH(10 + additionalSize)), texHelmet, "GoodJump");
		}
	}
	
	private bool showGoodJumpMessage;
	private IEnumerator ShowGoodJump()
	{
		showGoodJumpMessage = true;
		yield return new WaitForSeconds(0.5f);
		showGoodJumpMessage = false;
	}
	
	private float animatingDecoy;	
	public void StartLooseDecoyAnimation()
	{
		// Restarts the one-second decoy animation; Update counts this value down.
		animatingDecoy = 1;
	}
	
	public float ScW (float percentaje)
	{
		// Converts a percentage of screen width to pixels, for example 10 on a 1920-wide screen
		// gives 192.
		return (Screen.width * percentaje) / 100;
	} //**********************************************************************************
	
	public float ScH (float percentaje)
	{
		return (Screen.height * percentaje) / 100;
	} //**********************************************************************************

	public float CenterW (float size)
	{
		// size = the value in percentage that this variable will occupy in the screen;
		return ( Screen.width * 0.5f ) - (ScW ( size * 0.5f) );
	} //**********************************************************************************
	
	public float CenterH (float size)
	{
		// size = the value in percentage that this variable will occupy in the screen;
		return ( Screen.height * 0.5f ) - ( ScH ( size * 0.5f ) );
	} //**********************************************************************************

	/// <summary>
	/// Fixed roles by index as used here: 0 bonus item, 1 decoy, 2 key, 3 speed boost, 6 dash, 7
	/// run, 8 block destroyed, 9 slide. The array must have at least ten entries.
	/// </summary>
	public AudioSource[] audios;
	/// <summary>
	/// The x distance between the current and the previous recorded positions, written in
	/// RecordPosition.
	/// </summary>
	public float movementSinceLastFrame;
} // END
