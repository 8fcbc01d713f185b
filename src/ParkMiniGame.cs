/*
 * OnJump fires the Jump interaction only between StartMove and StopMove, and only once until
 * StopJump clears the jump flag.
 */
using UnityEngine;
using AC;

public class ParkMiniGame : MonoBehaviour {

	public Interaction Jump;
	public Char player;
	private bool isStartMove;
	private bool isJump;


	
	

	public void OnJump()
	{
		if(isStartMove && !isJump)
		{
			isJump = true;
			Jump.Interact();
		}
	}

	public void StopJump()
	{
		if(isJump)
		{
			isJump = false;
		}
	}

	public void StartMove()
	{
		isStartMove = true;
	}
	public void StopMove()
	{
		isStartMove = false;

	}
}
