/*
 * Keeps an object swimming along random iTween paths around wherever it currently is.
 * GenerateRandomPath builds a path, picks its duration and starts the tween. Update counts time
 * and builds a new path from the current position once that duration has passed.
 */
using UnityEngine;

public class FishMovement : MonoBehaviour {
	
	public float xMin,xMax;
	public float yMin,yMax;
	public float zMin,zMax;
	public float flyTime = 0f;
	
	public float pointDeviationX = 2f;
	public float pointDeviationY = 1f;
	public float pointDeviationZ = 1f;
	
	public int pointCount = 6;
	
	private Vector3[] path;
	private Vector3 rootPosition;
	private float restartTime;
	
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
		
		restartTime += Time.deltaTime;
		
		if(restartTime > flyTime)
		{
			restartTime = 0.0f;
			GenerateRandomPath();
		}
	}
	
	private void GenerateRandomPath()
	{
		rootPosition = transform.position;
		
		// There are pointCount + 2 slots: the start position plus pointCount + 1 random points.
		path = new Vector3[pointCount + 2];
		
		path[0] = rootPosition;
		
		// One depth is drawn per path, so every point after the start shares the same z.
		float rZ = Random.Range(zMin, zMax);
		
		if(rZ > zMax)
		{
			rZ = zMax;
		}
		else if( rZ < zMin)
		{
			rZ = zMin;
		}
		
		for(int i=1;i<(pointCount+2);i++)
		{
			float rY = rootPosition.y + Random.Range(-pointDeviationY, pointDeviationY);
			float rX = rootPosition.x + Random.Range(-pointDeviationX, pointDeviationX);
			
			// Out-of-range values are pulled a full deviation inside the bound rather than clamped
			// to it. With xMax 10 and deviation 2, an rX of 10.5 becomes 8.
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
		
		// The int overload of Random.Range excludes its maximum, so the duration is a whole 5 to 9
		// seconds. Update also uses it as the restart interval.
		flyTime = Random.Range (5,10);
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", flyTime,"easetype", iTween.EaseType.easeInOutCubic, "orienttopath", true));
		
	}
}
