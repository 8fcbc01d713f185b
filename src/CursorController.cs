/*
 * Hides the AC cursor during Awake by setting its display mode to Never.
 */
using UnityEngine;
using AC;

public class CursorController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
		KickStarter.cursorManager.cursorDisplay = CursorDisplay.Never;
	}

	void Update () {
	
	}
}
