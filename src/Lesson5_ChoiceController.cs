/*
 * Forwards a UI selection's Action number to the CPRManager found on customScript in Start;
 * calling Select before Start meets a null reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Lesson5_ChoiceController : MonoBehaviour {

    public GameObject customScript;
    private CPRManager gameController;
    public int Action ;
    
	// Use this for initialization
	void Start ()
	{
	    gameController = customScript.GetComponent<CPRManager>();
	}

    public void Select()
    {
        gameController.Choosed(Action);
    }
}
