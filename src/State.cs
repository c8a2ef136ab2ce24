/*
 * Base of the fox's movement states. Each state is a component on the player object, and Starting
 * (which receives the state left) and Ending are hooks, empty here, that subclasses override.
 */
using UnityEngine;

public class State : MonoBehaviour {
	public States type;

	protected Player playerS;

	protected void Awake()
	{
		playerS = GetComponent<Player>(); // taken here: states start disabled
	} // ********************************************************************************

	public virtual void Starting(States lastState)
	{
	} // ********************************************************************************

	public virtual void Ending()
	{
	} // ********************************************************************************
} // End
