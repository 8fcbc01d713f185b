/*
 * Switches the player Animator between 2.5 times playback speed and normal speed.
 */
using UnityEngine;

public class PlayerSetting : MonoBehaviour {
	public Animator playerAnim;
	private float speedAnim = 2.5f;
	
	public void ChangeAnimSpeed()
	{
		playerAnim.speed = speedAnim;
	}

	public void ResetSpeed()
	{
		playerAnim.speed = 1.0f;
	}
}
