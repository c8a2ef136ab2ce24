using UnityEngine;

public class Fall : State {

	private void Update()
	{
		// falling change, as Player.CheckGravity computes it, until the ground
		playerS.verticalMovement -= playerS.gravity * Time.deltaTime;

		// lands on the ground, within reach of Player's ground rays, not in it
		RaycastHit hit;
		float reach = collider.bounds.extents.y;
		if(Physics.Raycast(transform.position, -Vector3.up, out hit, reach - playerS.verticalMovement, 5120))
			playerS.verticalMovement = Mathf.Max(playerS.verticalMovement, reach * 0.9f - hit.distance);
	} // ********************************************************************************

	public override void Ending()
	{
		playerS.verticalMovement = 0;
	} // ********************************************************************************
} // End
