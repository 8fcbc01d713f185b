using UnityEngine;

public class FairyEffect : MonoBehaviour {
	public GameObject EffectAppear;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Shows or hides the effect; EffectAppear must be assigned.
	/// </summary>
	public void OnEffectAppear()
	{
		EffectAppear.SetActive(true);
	}

	public void OffEffectAppear()
	{
		EffectAppear.SetActive(false);
	}
}
