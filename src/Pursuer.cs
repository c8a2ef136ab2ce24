/*
 * Chases the player along x once StartRun is called. Each unpaused frame it either snaps to
 * maxDistance behind the player or moves at a speed that RubberBanding picks from the horizontal
 * gap. Its height is taken from the player's recorded position at the same x. A collision calls
 * GC.Bite unless the pursuer is knocked back. KnockBack hides its mesh for 2 seconds, stops the
 * chase for the given time and moves it 0.5 back.
 */
using UnityEngine;
using System.Collections;

public class Pursuer : MonoBehaviour {
	public float 		speed = 6.0f;  // modified by difficulty before start running
	public float 		speedModClose = 0.995f;
	public float 		speedModFar = 0.950f;
	public float 		playerSpeed;
	public float		distanceToPlayer;
	public float		startFixPursueTime;  // starting catching up time
	public float		knocked;  // if knocked reduce speed for some time then catchup 20UP
	public float 		maxDistance;  // +- 20up;
	public int			difficulty;

	public GameObject 	decoyAnimation;

	private GameController	GC;
	
	private float			horizontalMovement;
	/// <summary>
	/// Kept between frames so each height search starts from the last match instead of rescanning
	/// the buffer.
	/// </summary>
	private int				lastIndex;  // to calculate player position

	private GameObject		player;
	private Player			playerScript;	
	
	private bool 			running;

	public AudioSource[]	audios;
	
	/// // // // // // // // // // // /// // // // / // // // // // // // // // /// // // //
	
	void Start () 
	{
		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		player = GameObject.FindWithTag("Player");
		playerScript = player.GetComponent<Player>();
		// Difficulty is chosen per level from GameController's array, indexed by the loaded level
		// minus one.
		difficulty = GC.difficulty[Application.loadedLevel - 1];
	} // ********************************************************************************
	
	void Update () 
	{
		if(!GC.gamePause && running)
		{
			if(knocked <= 0)
			{
				// Uses full 3D distance; beyond maxDistance it jumps to exactly maxDistance behind
				// in x and skips movement and height matching for that frame.
				if(Vector3.Distance(transform.position, player.transform.position) > maxDistance)
				{
					Vector3 controlPos = transform.position;
					controlPos.x = player.transform.position.x - maxDistance;
					transform.position = controlPos;
				}
				else
				{
					speed = RubberBanding();

					horizontalMovement = speed * Time.deltaTime;

					Vector3 controlPos = transform.position;
					controlPos.y = GetPlayerHeightAtCurrentPosition();
					transform.position = controlPos;

					transform.Translate(horizontalMovement, 0 ,0); // uses set y position
				}
			}
			else
			{
				knocked -= Time.deltaTime;
			}
		}
	} // ********************************************************************************

	public void StartRun()
	{
		running = true;
	} // ********************************************************************************

	private float RubberBanding()
	{
		float outSpeed;
		
		Vector3 pos1 = transform.position;
		Vector3 pos2 = player.transform.position;

		pos1.y = 0;
		pos2.y = 0;

		distanceToPlayer = Vector3.Distance(pos1, pos2);		
		
		// rubbervanding
		if(distanceToPlayer < 2)
		{
			outSpeed = Mathf.Lerp(0, playerScript.runningSpeedBase / (11 - difficulty), distanceToPlayer);
		}
		else if(distanceToPlayer < 3.5)
		{
			outSpeed = playerScript.runningSpeedBase * speedModClose;
		}
		else
		{
			outSpeed = playerScript.runningSpeedBase * (speedModFar + difficulty * 0.0045f);
		}
		
		return outSpeed;
	} // ********************************************************************************
	
	private float GetPlayerHeightAtCurrentPosition()
	{	
		Vector3 lastValue = playerScript.playerPositions[lastIndex];

		// Walks the ring buffer backward or forward with wraparound until a recorded x lies within
		// 0.3 of the pursuer's x, and returns that entry's height.
		if(lastValue.x - transform.position.x > 0)  // seek backwards
		{
			while(lastValue.x - transform.position.x > 0.3f)  // should overshoot for tolerance for error (starts with greater than 0.2)
			{
				lastIndex --;
				if(lastIndex < 0)
				{
					lastIndex = 999;
				}

				lastValue = playerScript.playerPositions[lastIndex];
			}
		}
		else
		{
			while(lastValue.x - transform.position.x < -0.3f)
			{
				lastIndex ++;
				if(lastIndex == 1000)
				{
					lastIndex = 0;
				}
				
				lastValue = playerScript.playerPositions[lastIndex];
			}
		}

		return lastValue.y;
	} // ********************************************************************************
	
	private void OnCollisionEnter(Collision col)
	{
		// No bite while knocked; knocked is counted down in Update.
		if(knocked <= 0)
			GC.Bite();
	} // ********************************************************************************

	public void KnockBack(float time)
	{
		audios[0].Play();

		// Hides the mesh now; ReenableRenderer shows it again after 2 seconds, whatever the knock
		// time.
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

		GC.ShowDogBiting();
		Instantiate(decoyAnimation, player.transform.position, player.transform.rotation);

		knocked = time;		
		StartCoroutine("ReenableRenderer");

		Vector3 newPos = transform.position;
		newPos.x -= 0.5f;
		transform.position = newPos;
	} // ********************************************************************************

	public void Bite()
	{
		audios[1].Play();
	} // ********************************************************************************

	private IEnumerator ReenableRenderer()
	{
		yield return new WaitForSeconds(2.0f);

		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
	} // ********************************************************************************

	
} // End of file
