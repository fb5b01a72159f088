/*
 * Plays DoorIdle on each enable and registers OpenDoor with GameInfo; when invoked, OpenDoor plays
 * the Door state.
 */
using UnityEngine;

public class MapDoorAnim : MonoBehaviour 
{
	private Animator theAnim;

	

	private void OnEnable()
	{
		if(theAnim == null)
		{
			theAnim = GetComponent<Animator>();
		}

		theAnim.Play("DoorIdle");

		MarsSingelton<GameInfo>.Instance.SetOpenDoorEvent(OpenDoor);
	}

	private void OpenDoor()
	{
		if(theAnim == null)
		{
			theAnim = GetComponent<Animator>();
		}

		theAnim.Play("Door");
	}
}
