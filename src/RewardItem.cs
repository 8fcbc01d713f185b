using UnityEngine;

public class RewardItem : MonoBehaviour {

	public GameObject item;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnItem()
	{
		item.gameObject.SetActive(true);
		// Restarts "Award_Idle" on each call, so the item needs an Animator with that state.
		item.GetComponent<Animator>().Play("Award_Idle");
		Debug.Log("On Item");
	}

	public void OffItem()
	{
		item.gameObject.SetActive(false);
		Debug.Log("Off Item");
	}
}
