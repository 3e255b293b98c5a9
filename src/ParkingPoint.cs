/*
 * A parking point that runs the base Start and logs mTransform.
 */
using UnityEngine;
using ExtensityMethodLibrary;

public class ParkingPoint : ParkingPointBase
{

	void Start ()
	{
		base.Start ();
		Debug.Log (mTransform);
	}

	void Update ()
	{

	}

}
