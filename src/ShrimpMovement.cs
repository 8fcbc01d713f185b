/*
 * Moves the object back and forth along x on random iTween paths, keeping its current y and z.
 * Each path's tween runs for flyTime. Update starts the next path only after waitTime, which adds
 * a pause after the tween.
 */
using UnityEngine;

public class ShrimpMovement : MonoBehaviour {
	
	public float xMin,xMax;
	public float flyTime = 0f;
	
	public float pointDeviationX = 2f;
	
	public int pointCount = 6;
	private float waitTime;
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
		
		if(restartTime > waitTime)
		{
			restartTime = 0.0f;
			GenerateRandomPath();
		}
	}
	
	private void GenerateRandomPath()
	{
		rootPosition = transform.position;
		
		path = new Vector3[pointCount + 2];
		
		path[0] = rootPosition;

		
		for(int i=1;i<(pointCount+2);i++)
		{
			float rZ = rootPosition.z;
			float rY = rootPosition.y;
			float rX = rootPosition.x + Random.Range(-pointDeviationX, pointDeviationX);
			
			// Out-of-range x is pulled a full pointDeviationX inside the bound rather than clamped
			// to it.
			if(rX > xMax)
			{
				rX = xMax - pointDeviationX;
			}
			else if(rX < xMin)
			{
				rX = xMin + pointDeviationX;
			}
			path[i] = new Vector3(rX, rY, rZ);
		}
		
		flyTime = Random.Range (15,30);
		// Random.Range(0,5) returns an int from 0 to 4, so waitTime is 0 to 4 whole seconds longer
		// than the tween.
		waitTime = flyTime + Random.Range(0,5);
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", flyTime,"easetype", iTween.EaseType.easeInOutCubic));
		
	}
}
