/*
 * Forwards a UI selection's Action number to the BanhChungManager cached from customScript in
 * Start, so customScript must carry that component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Lesson4_ChoiceController : MonoBehaviour {

    public GameObject customScript;
    private BanhChungManager gameController;
    public int Action ;
    
	// Use this for initialization
	void Start ()
	{
	    gameController = customScript.GetComponent<BanhChungManager>();
	}

    public void Select()
    {
        gameController.Choosed(Action);
    }
}
