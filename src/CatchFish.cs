/*
 * Chases a chosen fish with this object, or with its parent when one is set, and fires AC
 * interactions for the catch. CatchObject picks the fish by index, enables its collider and arms
 * the chase. Update then moves toward the fish each frame and runs one catch interaction, chosen
 * by which side of the fish the mover is on. The first "fish"-tagged trigger contact while
 * catching stops the chase, runs the caught interaction for that side, then runs checkFish.
 */
using UnityEngine;
using AC;

public class CatchFish : MonoBehaviour {
	public bool catching;
	public bool animReady;
	public GameObject target;
	public GameObject parent;
	public GameObject[] fishes;
	public GameObject[] colliders;
	public Interaction checkFish;
	public Interaction catchLeft;
	public Interaction catchRight;
	public Interaction catchedLeft;
	public Interaction catchedRight;
	public float speed;
	public float offset;

	void Start () {
		// Fish colliders start disabled, and CatchObject turns on the one for the fish being
		// caught.
		for(int count = 0; count < colliders.Length; count++)
		{
			colliders[count].SetActive(false);
		}
	}

	void Update () {
		if(catching)
		{
			if(parent == null)
			{
				float step = speed * Time.deltaTime;
				Vector3 targetObj = target.transform.position;
				// The aim point sits offset units back on the mover's side. With the mover at x 0,
				// the fish at x 5 and offset 1, the aim x is 4.
				if (transform.position.x <= target.transform.position.x)
				{
					targetObj.x -= offset;
				}
				else
				{
					targetObj.x += offset;
				}
				transform.position = Vector3.MoveTowards(transform.position, targetObj, step);
				
				// animReady limits the side-picked catch interaction to one run per catch, and
				// CatchObject clears it.
				if(!animReady)
				{
					if (transform.position.x <= target.transform.position.x)
					{
						catchLeft.Interact();
						animReady = true;
					}
					else
					{
						catchRight.Interact();
						animReady = true;
					}
				}
			}
			else
			{
				float step = speed * Time.deltaTime;
				Vector3 targetObj = target.transform.position;
				if (parent.transform.position.x <= target.transform.position.x)
				{
					targetObj.x -= offset;
				}
				else
				{
					targetObj.x += offset;
				}
				parent.transform.position = Vector3.MoveTowards(parent.transform.position, targetObj, step);
				
				if(!animReady)
				{
					if (parent.transform.position.x <= target.transform.position.x)
					{
						catchRight.Interact();
						animReady = true;
					}
					else
					{
						catchLeft.Interact();
						animReady = true;
					}
				}
			}


		}
	}

	public void CatchObject(int fish)
	{
		// fish indexes both fishes and colliders, so their entries must pair up.
		target = fishes[fish];
		colliders[fish].SetActive(true);
		catching = true;
		animReady = false;
	}

	public void OnTriggerEnter2D(Collider2D collider) 
	{
		// Only the first "fish" trigger while catching counts. Sides are swapped with a parent, as in Update.
		if(collider.tag == "fish" && catching)
		{
			catching = false;

			if (parent != null ? parent.transform.position.x <= target.transform.position.x : transform.position.x > target.transform.position.x)
			{
				catchedRight.Interact();
			}
			else
			{
				catchedLeft.Interact();
			}

			checkFish.Interact();	
		}
	}
}
