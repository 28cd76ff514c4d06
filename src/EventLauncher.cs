/*
 * Forwards a float from a UI callback to the assigned GameEvent.
 */
using UnityEngine;
using WELVAZA;

public class EventLauncher : MonoBehaviour {

	public GameEvent Event;

	public void Raise(float number)
	{
		Event.Raise(number);
	}
}
