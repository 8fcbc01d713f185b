/*
 * Uses the same random iTween swimming as FishMovement, but the repeating paths begin only after a
 * Collider2D is found in this object's hierarchy. Start still runs one path up front, and after
 * that nothing restarts while flying is false. Once flying is set, a fresh path is built at once,
 * then a new one each time flyTime runs out.
 */
using UnityEngine;

public class FishMovementLesson10 : MonoBehaviour {

	public float xMin, xMax;
	public float yMin, yMax;
	public float zMin, zMax;
	public float flyTime = 0f;
	public float restartTime;
	public bool flying;
	public bool flied;
	
	public float pointDeviationX = 2f;
	public float pointDeviationY = 1f;
	public float pointDeviationZ = 1f;
	
	public int pointCount = 6;
	private Vector3[] path;
	private Vector3 rootPosition;
	
	void Start()
	{
		GenerateRandomPath();
	}

	void OnDrawGizmos()
	{
		if(path!=null && path.Length > 0)
		{
			iTween.DrawPath(path);
		}
	}
	
	// Update is called once per frame
	void Update () {
				
		// flied records that the first path after flying began has been built; until then a new
		// path is made on the spot.
		if(flying)
		{
			if(flied)
			{
				restartTime += Time.deltaTime;
				if(restartTime > flyTime)
				{
					restartTime = 0.0f;
					GenerateRandomPath();
				}
			}
			else
			{
				GenerateRandomPath();
				flied = true;
			}
		}
		else
		{
			// GetComponentInChildren without includeInactive skips inactive objects, so this fires
			// once a Collider2D on an active object here or below exists.
			if(this.GetComponentInChildren<Collider2D>() != null)
			{
				flying = true;
			}
		}
	}

	private void GenerateRandomPath()
	{
		rootPosition = transform.position;
		
		path = new Vector3[pointCount + 2];
		
		path[0] = rootPosition;

		float rZ = Random.Range(zMin, zMax);	

		if(rZ > zMax)
		{
			rZ = zMax;
		}
		else if( rZ < zMin)
		{
			rZ = zMin;
		}

		// Each point stays within the deviation of the current position and is pulled a full
		// deviation inside any bound it crosses.
		for(int i=1;i<(pointCount+2);i++)
		{
			float rY = rootPosition.y + Random.Range(-pointDeviationY, pointDeviationY);
			float rX = rootPosition.x + Random.Range(-pointDeviationX, pointDeviationX);
			
			if(rX > xMax)
			{
				rX = xMax - pointDeviationX;
			}
			else if(rX < xMin)
			{
				rX = xMin + pointDeviationX;
			}
			
			if(rY > yMax)
			{
				rY = yMax - pointDeviationY;
			}
			else if(rY < yMin)
			{
				rY = yMin + pointDeviationY;
			}
			
			path[i] = new Vector3(rX, rY, rZ);
		}
		
		// This gives 5 to 9 whole seconds, and the same value times both the tween and the restart
		// check in Update.
		flyTime = Random.Range (5,10);
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", flyTime,"easetype", iTween.EaseType.easeInOutCubic, "orienttopath", true));
		
	}	
}
