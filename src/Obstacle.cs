using UnityEngine;

public class Obstacle : MonoBehaviour {

	GameObject player;
	Player playerScript; 
	PlayerStateMachine pSM;

	public bool touched = false; // obstacle touched by player - Player script variable
	private int counter = 0;

	public bool access;


	void Start () {
		player = GameObject.FindWithTag("Player");
		playerScript = player.GetComponent<Player>();
		pSM = player.GetComponent<PlayerStateMachine>();
	}

	void OnCollisionEnter( Collision col ) {
		
		if( col.gameObject.tag == "Player" ) {
			// Add Obstacle (Player counts them to be sure there are no issues with the obstacle collider)
			HandleCollision( col );
			// HandleCollision runs first, so the touched and wall flags are set before the count
			// grows.
			playerScript.AddObstacle();

		}
	}

	void OnCollisionStay( Collision col ) {
		// Handle collision for all the time that the player collides with the obstacle
		HandleCollision( col );
	}

	void HandleCollision( Collision col ) {

		// Set for any collider, before the Player tag check.
		touched = true;
		
		if( col.gameObject.tag == "Player" ) { 

			// With access and a key, the block is destroyed instead of stopping the player.
			if( access && playerScript.hasKey ) {
				playerScript.BlockDestroyed();
				Destroy( gameObject );
			} else {
			
			// CARE: This implementation don't  have separe between left and above, and is public (violates Demeter Law)
				foreach( ContactPoint 	contact in col.contacts ) {
					// Only a normal of exactly 1 on x counts as a wall hit; angled contacts do
					// not.
					if( contact.normal.x == 1 ) {
							
							playerScript.collidingWithObstacle = true;
							
						pSM.hitWall = true;
					}
				}
			}

		}			
			
	} // collision

	public void ObstacleCleared() {

		// Called by ObstacleApex when PlayerBody leaves its trigger.
		playerScript.lastObstacle = gameObject;

	}


	void OnCollisionExit( Collision col ) {

		// remove collision
		playerScript.RemoveObstacle();
	
	
	}	


}
