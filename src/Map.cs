using UnityEngine;

/// <summary>
/// A road tile for RoadMapCreator. Unturned, the road enters the tile from its -z side heading +z
/// and leaves it heading outMapVec (grid x is world x, grid y is world z); a tile may also be
/// driven the other way, in through its exit and out through its entry.
/// </summary>
public class Map : MonoBehaviour
{
	public Vector2 outMapVec;

	public bool easy;

	public bool medium;

	public bool hard;

	/// <summary>
	/// Turns the tile by a multiple of 90 degrees so that the road coming in heading inMapVec
	/// enters it, picking at random which of its two ends is the entry, and sets outMapVec to the
	/// direction the road then leaves it in.
	/// </summary>
	public void ChooseRotateRandom(Vector2 inMapVec)
	{
		Vector2 localIn = new Vector2(0f, 1f);
		Vector2 localOut = outMapVec;
		if (Random.Range(0, 2) == 1)
		{
			// Driven backwards: in against the exit, out through the entry's side.
			localIn = new Vector2(-outMapVec.x, -outMapVec.y);
			localOut = new Vector2(0f, -1f);
		}
		int turns = 0;
		for (int i = 0; i < 4; i++)
		{
			if (Turn(localIn, i) == Turn(inMapVec, 0))
			{
				turns = i;
				break;
			}
		}
		transform.eulerAngles = new Vector3(0f, turns * 90f, 0f);
		outMapVec = Turn(localOut, turns);
	}

	/// <summary>
	/// A grid direction turned by 90 degrees clockwise seen from above (Unity's +y turn), times
	/// times, rounded to whole cells.
	/// </summary>
	private static Vector2 Turn(Vector2 direction, int times)
	{
		Vector2 result = new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y));
		for (int i = 0; i < times; i++)
		{
			result = new Vector2(result.y, -result.x);
		}
		return result;
	}
}
