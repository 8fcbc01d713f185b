/*
 * Retags every object listed in obj with newTag during Awake.
 */
using UnityEngine;
using AC;


public class ChangeTag : MonoBehaviour {
	public GameObject[] obj;
	public string newTag;

	// Use this for initialization
	void Awake () {
		for(int i = 0; i < obj.Length; i++)
		{
			obj[i].gameObject.transform.tag = newTag;
		}
	}

}
