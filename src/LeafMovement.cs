/*
 * Drops a leaf along random descending iTween paths. Start waits timeStart seconds before the
 * first LeafFall. Each LeafFall places the leaf at a random point in the start box and tweens it
 * downward. Update waits until restartTime passes flyTime, then schedules another fall 10 seconds
 * later through waitLeaf.
 */
using UnityEngine;
using System.Collections;

public class LeafMovement : MonoBehaviour {
	public float xMinEnd,xMaxEnd;
	public float yMinEnd,yMaxEnd;
	public float zMin,zMax;
	
	private float xStart;
	public float xMaxStart,xMinStart;
	private float yStart;
	public float yMaxStart,yMinStart;
	public int pointCount;
	private float speedFall;
	public float timeStart;
	private float flyTime;
	private float restartTime;
	
	private float pointDeviationX = 3.5f;
	private float pointDeviationY = 7;
	
	
	private Vector3[] path;
	private Vector3 rootPosition;

	// Use this for initialization
	void Start () {
		StartCoroutine (waitLeaf (timeStart));
	}
	
	// Update is called once per frame
	void Update () {
		
		// flyTime starts at 0, so the first frame already passes this check and schedules a fall
		// at 10 seconds, besides the one from Start. LeafFall does not reset restartTime, so the
		// next check counts from this reset, not from the fall.
		restartTime += Time.deltaTime;
		
		if(restartTime > flyTime)
		{
			restartTime = 0.0f;
			// The value 100 keeps the check from firing again during the 10-second wait, until
			// LeafFall sets the real duration.
			flyTime = 100f;
			StartCoroutine (waitLeaf (10f));
		}
	}

	void LeafFall()
	{
		xStart = Random.Range (xMinStart, xMaxStart);
		yStart = Random.Range (yMinStart, yMaxStart);
		// This overwrites the inspector value with 3 to 9 points, since the int maximum is
		// excluded.
		pointCount = Random.Range (3, 10);
		
		transform.position = new Vector3 (xStart, yStart, 0);
		
		

		rootPosition = transform.position;
		
		path = new Vector3[pointCount + 2];
		
		path[0] = rootPosition;


		for(int i=1;i<(pointCount+2);i++)
		{
			// Each point drops 3 to 7 units below the previous one, so from y 10 the next point
			// lands between 3 and 7.
			float rY = path[i-1].y + Random.Range(-pointDeviationY, (-pointDeviationY + 4f));
			// x varies around the start x, not around the previous point, and is pulled 3.5 inside
			// xMinEnd or xMaxEnd when it crosses them.
			float rX = xStart + Random.Range(-pointDeviationX, pointDeviationX);
			
			if(rX > xMaxEnd)
			{
				rX = xMaxEnd - pointDeviationX;
			}
			else if(rX < xMinEnd)
			{
				rX = xMinEnd + pointDeviationX;
			}
			
			float rZ = Random.Range(zMin, zMax);	
			
			if(rZ > zMax)
			{
				rZ = zMax;
			}
			else if( rZ < zMin)
			{
				rZ = zMin;
			}
			
			path[i] = new Vector3(rX, rY, rZ);
		}
		

		
		flyTime = Random.Range (10,20);
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", flyTime,"easetype", iTween.EaseType.easeInOutCubic, "orienttopath", true));
		
	}

	void OnDrawGizmos()
	{
		if(path!=null && path.Length > 0)
		{
			iTween.DrawPath(path);
		}
	}
	
	IEnumerator waitLeaf(float time)
	{
		yield return new WaitForSeconds(time);
		LeafFall();
	}
}
