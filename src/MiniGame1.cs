/*
 * While checking is on, any frame in which the player's state is Move fires the Fail interaction
 * and turns checking off; StartCheck and EndCheck open and close that window. OnMove and OnStop
 * forward to the Move and Stop interactions only between StartMove and StopMove, and ChangeAnim
 * and ResetAnim swap the player's walk sprite name.
 */
using UnityEngine;
using AC;

public class MiniGame1 : MonoBehaviour {

	public Interaction Fail;
	public Interaction Move;
	public Interaction Stop;
	public Char player;
	private bool isCheck;
	private bool isStartMove;

	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		if(isCheck)
		{
			if(player.charState == CharState.Move)
			{
				Fail.Interact();
				Debug.Log("Fail");
				// Clearing the flag here stops Fail from firing again on every later frame while
				// the player keeps moving.
				isCheck = false;
				
			}
		}
	}

	public void StartCheck()
	{
		isCheck = true;
		Debug.Log("Start Check");
	}

	public void EndCheck()
	{
		isCheck = false;
		Debug.Log("End Check");

	}



	public void OnMove()
	{
		if(isStartMove)
		{
			Move.Interact();
			Debug.Log("Start Move");
		}
		Debug.Log("Start Move 1");
	}

	public void OnStop()
	{
		if(isStartMove)
		{
			Stop.Interact();
			Debug.Log("Stop Move");
		}
		Debug.Log("Stop Move 1");
	}

	public void ChangeAnim()
	{
		player.walkAnimSprite = "Carot_Basic_Stealth";
		Debug.Log("Change Anim");

	}
	public void ResetAnim()
	{
		player.walkAnimSprite = "Carot_Basic_Walk";

		Debug.Log("Change Anim");

	}
	public void StartMove()
	{
		isStartMove = true;
		Debug.Log("set start move");
	}
	public void StopMove()
	{
		isStartMove = false;
		Debug.Log("set Stop move");

	}
}
