using System.Collections.Generic;
using UnityEngine;

public class ZumaPath : MonoBehaviour
{
	[System.Serializable]
	public class PathPoint
	{
		public Transform pointToObject;
		public Transform nextPoint;

	}

	public static ZumaPath instance;

	public List<PathPoint> pathes;

	public LineRenderer lineRenderer;



	public void Awake()
	{
		// Set in Awake because ZumaObject reads the first path point in its own Awake.
		instance = this;
		Setup();
	}
	// Use this for initialization
	void Setup()
	{
		// One line vertex per path point, in list order, not by following nextPoint. Setup needs
		// at least one point.
		lineRenderer.positionCount = pathes.Count;
		for (int i = 0; i < pathes.Count; i++)
			lineRenderer.SetPosition(i, pathes[i].pointToObject.position);

		lineRenderer.SetPosition(pathes.Count - 1, pathes[pathes.Count - 1].pointToObject.position);
	}

	public Transform FindNextPoint(Transform point)
	{
		//Find a point at the pathes List, that have the variable 'pointToObject'
		//transform as same as 'point' variable next it's the command (point)
		PathPoint p = pathes.Find(x => x.pointToObject == point);

		//if the target path is null then return null :)
		if (p == null)
			return null;

		return p.nextPoint;
	}
}
