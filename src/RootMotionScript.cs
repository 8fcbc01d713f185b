/*
 * Takes over the Animator's root motion and moves the object along z each frame by the Runspeed
 * parameter times deltaTime.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RootMotionScript : MonoBehaviour
{
	private void OnAnimatorMove()
	{
		Animator myAnimator = GetComponent<Animator>();
		
		if(myAnimator)
		{
			Vector3 newPosition = transform.position;
			newPosition.z = newPosition.z + (myAnimator.GetFloat("Runspeed") * Time.deltaTime);
			transform.position = newPosition;
		}
	}
}
