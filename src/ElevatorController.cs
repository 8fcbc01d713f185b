/*
 * Runs actionSuccess when OnClick receives the button number last set by SetTarget, and ignores
 * any other button.
 */
using UnityEngine;
using AC;

public class ElevatorController : MonoBehaviour {
	public Interaction actionSuccess;
	public int buttonTarget;

	public void SetTarget(int target)
	{
		buttonTarget = target;
	}

	public void OnClick(int button)
	{
		if(button == buttonTarget)
		{
			actionSuccess.Interact();
		}
	}
}
