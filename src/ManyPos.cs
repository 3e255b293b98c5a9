/*
 * Saves and restores the poses of a car marker cube and an end parking point, and also snaps a
 * point's height to the ground. Save copies the end point's local pose and the cube's world pose
 * into serialized fields, and Load writes them back. GetTargetPosition uses a vertical line cast
 * to find the ground.
 */
using UnityEngine;
public class ManyPos : MonoBehaviour
{
	public bool testCarStartPositon;
	public   GameObject  carstarPositionObject;
	public GameObject StartFinalPointLoad;
	public GameObject EndFinalPointLoad;

	public	 TransmissionControl transmission;
	public StartPointStockHeap startPointStockHeap;
	public Vector3 startParkPos = Vector3.zero;
	public Vector3 startParkRotation = Vector3.zero;
	public Vector3 endParkPos = Vector3.zero;
	public Vector3 endParkRotation = Vector3.zero;
	public float carHeight = 4;
	public Vector3 carPos = Vector3.zero;
	public Vector3 carRotation = Vector3.zero;
	void Start ()
	{
	}
	/// <summary>
	/// Runs from the inspector context menu and stores the poses in the component's public fields.
	/// </summary>
	[ContextMenu("SavePositionsInfo")]
	public void Save()
	{

		if (EndFinalPointLoad == null)
			EndFinalPointLoad = GameObject.Find("EndFinalPointLoad");
		endParkPos = EndFinalPointLoad.transform.localPosition;
		endParkRotation = EndFinalPointLoad.transform.localEulerAngles;

		if (carstarPositionObject == null)
			carstarPositionObject = GameObject.Find("CarPositionCube");
		carPos = carstarPositionObject.transform.position;
		carRotation = carstarPositionObject.transform.eulerAngles;
	}
	[ContextMenu("LoadPositionsInfo")]
	public void Load()
	{    

		// Find skips inactive objects, so CarPositionCube is looked up only the first time, while
		// it is still active. It is hidden just below.
		if (carstarPositionObject == null)
			carstarPositionObject = GameObject.Find("CarPositionCube");
		// The cube is hidden first, but its transform is still set, so the saved pose still
		// applies.
		carstarPositionObject.SetActive(false);
		carstarPositionObject.transform.position=carPos;
		carstarPositionObject.transform.eulerAngles=carRotation;



		if (EndFinalPointLoad == null)
			EndFinalPointLoad=GameObject.Find ("EndFinalPointLoad");
		if(EndFinalPointLoad != null)
		{
			// A zero endParkPos counts as nothing saved, so the end point is disabled instead of
			// being moved to its parent's origin.
			if (endParkPos != Vector3.zero)
			{
				EndFinalPointLoad.transform.localPosition = endParkPos;
				EndFinalPointLoad.transform.localEulerAngles = endParkRotation;
			}
			else
			{   
				EndFinalPointLoad.SetActive(false);
			}
		}
	}


	// Get the position to place the 3d object
	public static Vector3 GetTargetPosition(Vector3 source,float minHeight,float maxHeight,float detection)
	{    
		RaycastHit hitInfo;

		// The line runs from detection above the source to detection below it, so detection 3 at y
		// 10 covers y 13 to 7. If nothing is hit, source comes back unchanged.
		if(Physics.Linecast (source + Vector3.up * detection, source - Vector3.up * detection, out hitInfo))
		{

			// Clamps y between hit+minHeight and hit+maxHeight: with ground at y 2, min 1 and max
			// 5, y 10 becomes 7 and y 2.5 becomes 3.
			if (source.y < hitInfo.point.y + minHeight)
			{
				source.y = hitInfo.point.y + minHeight;
			}
			if (source.y > hitInfo.point.y + maxHeight)
			{
				source.y = hitInfo.point.y + maxHeight;
			}
			Debug.Log("TargetPosition Cast name ; "+hitInfo.collider.name+" Hit Position : "+hitInfo.point+" Spurce Position : "+ source.y+" Target Position : "+source.y);
		}
		return source;
	}
}
