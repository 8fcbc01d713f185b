/*
 * Fades every SpriteRenderer under obj, including obj's own, from transparent up to a set alpha.
 * Awake and OutFade make them fully transparent. OnFade records the start time, and Update then
 * sets the alpha each frame by SmoothStep from minimum to maximum over duration.
 */
using UnityEngine;

public class FadeSprite : MonoBehaviour {
	public GameObject obj; //the GameObject containing the Renderer to fade

	public bool fadeIn = false;
	float startTime;

	public float minimum; //min transparency
	public float maximum; //max transparency
	public float duration; //time to fade

	void Awake () {        
		SpriteRenderer[] spriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer  in spriteRenderers)
		{
			// RGB is 0, so the sprites draw as black at whatever alpha is set.
			spriteRenderer.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
		}
	}


	void Update() {
		
		if(fadeIn)
		{
			//linear interpolation over time between values
			float t = (Time.time - startTime) / duration;
			SpriteRenderer[] spriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer  in spriteRenderers)
			{
				// SmoothStep clamps t, so alpha holds at maximum once duration has passed. With
				// duration 2, one second in gives exactly the midpoint between minimum and
				// maximum.
				spriteRenderer.GetComponent<SpriteRenderer>().color = new Color(0,0,0,Mathf.SmoothStep(minimum,maximum,t));

			}

		}

	}

	public void OnFade()
	{
		// trigger fade
		fadeIn = true;
		startTime = Time.time;
	}

	public void OutFade()
	{
		// trigger fade
		fadeIn = false;
		
		SpriteRenderer[] spriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer  in spriteRenderers)
		{
			spriteRenderer.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
		}
	}

	
}
