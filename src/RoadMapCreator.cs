/*
 * Builds a road from random tiles laid on a 130-unit grid and records each tile's name, position
 * and angle. CreatLevel can then rebuild the same layout at play time. CreatMap clears the old
 * layout and places tiles until the difficulty counts run out. It then adds a start map at the
 * origin and an end map one cell past the last tile's exit, and sets BestTime to 13 per tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadMapCreator : MonoBehaviour
{
	public bool autoCreat = true;

	public GameObject[] maps;

	public int easyCount;

	public int mediumCount;

	public int hardCount;

	private int easyCountSave;

	private int mediumCountSave;

	private int hardCountSave;

	public GameObject startMap;

	public GameObject endMap;

	public int nowIndex;

	public List<Vector2> mapIndex = new List<Vector2>();

	public List<Map> loadmap = new List<Map>();

	public List<string> mapsName;

	public List<Vector3> mapsPosition;

	public List<Vector3> mapsAnlge;

	public Vector3 startMapPosition;

	public Vector3 endMapPosition;

	public Vector3 startMapAngle;

	public Vector3 endMapAngle;

	public float BestTime;

	public Vector2 nowVec = Vector2.zero;

	public int roadNumber = 10;

	private void Start()
	{
		if (autoCreat)
		{
			CreatLevel();
		}
	}

	[ContextMenu("CreatLevel")]
	public void CreatLevel()
	{
		// Each saved name is checked against every prefab name. A name that matches several
		// prefabs places each of them, and a name with no match places nothing.
		for (int i = 0; i < mapsName.Count; i++)
		{
			for (int j = 0; j < maps.Length; j++)
			{
				if (mapsName[i] == maps[j].name)
				{
					Instantiate(maps[j], mapsPosition[i], Quaternion.Euler(mapsAnlge[i]));
				}
			}
		}
		Instantiate(startMap, startMapPosition, Quaternion.Euler(startMapAngle));
		Instantiate(endMap, endMapPosition, Quaternion.Euler(endMapAngle));
	}

	[ContextMenu("CreatMap")]
	private void CreatMap()
	{
		Clear();
		easyCountSave = easyCount;
		mediumCountSave = mediumCount;
		hardCountSave = hardCount;
		// Caps the attempts at 1000, because a failed random pick uses one attempt and a count
		// with no tile of its kind would never run out.
		int triesLeft = 1000;
		// Stops once every counter has run out.
		while (easyCountSave > 0 || mediumCountSave > 0 || hardCountSave > 0)
		{
			CreatOne();
			triesLeft--;
			if (triesLeft <= 0)
			{
				break;
			}
		}
		// The start map is inserted at index 0 of loadmap only, so mapsName, mapsPosition and
		// mapsAnlge still hold tiles alone.
		Map map = Instantiate(startMap, Vector3.zero, Quaternion.identity).GetComponent<Map>();
		loadmap.Insert(0, map);
		map.transform.parent = transform;
		startMapPosition = map.transform.position;
		startMapAngle = map.transform.eulerAngles;
		// Steps one cell past the last map along its exit. Example: nowVec (0,3) with outMapVec
		// (1,0) gives (1,3), so the end map goes to (130, 0, 390).
		nowVec += loadmap[loadmap.Count - 1].outMapVec;
		map = Instantiate(endMap, new Vector3(nowVec.x * 130f, 0f, nowVec.y * 130f), Quaternion.identity).GetComponent<Map>();
		// The end map's rotation is picked from the exit direction. A later matching check
		// overwrites an earlier one, and if none matches the rotation stays identity.
		if (loadmap[loadmap.Count - 1].outMapVec.x == 1f)
		{
			map.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
		}
		if (loadmap[loadmap.Count - 1].outMapVec.x == -1f)
		{
			map.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		}
		if (loadmap[loadmap.Count - 1].outMapVec.y == 1f)
		{
			map.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		if (loadmap[loadmap.Count - 1].outMapVec.y == -1f)
		{
			map.transform.localEulerAngles = Vector3.zero;
		}
		loadmap.Add(map);
		map.transform.parent = transform;
		endMapPosition = map.transform.position;
		endMapAngle = map.transform.eulerAngles;
		// Example: 8 placed tiles give a BestTime of 104.
		BestTime = mapsName.Count * 13;
	}

	private void Clear()
	{
		// Uses DestroyImmediate so clearing also works in edit mode, where the ContextMenu calls
		// run.
		nowIndex = 0;
		nowVec = Vector2.zero;
		for (int i = 0; i < loadmap.Count; i++)
		{
			if (loadmap[i] != null)
			{
				DestroyImmediate(loadmap[i].gameObject);
			}
		}
		mapIndex.Clear();
		loadmap.Clear();
		mapsName.Clear();
		mapsPosition.Clear();
		mapsAnlge.Clear();
	}

	private void CreatOne()
	{
		int index = Random.Range(0, maps.Length);
		Map tile = maps[index].GetComponent<Map>();
		// A tile with several difficulty flags takes one from each counter; a flag with no count
		// left drops the attempt before any counter is taken.
		if ((tile.easy && easyCountSave <= 0) || (tile.medium && mediumCountSave <= 0) || (tile.hard && hardCountSave <= 0))
		{
			return;
		}
		if (tile.easy)
		{
			easyCountSave--;
		}
		if (tile.medium)
		{
			mediumCountSave--;
		}
		if (tile.hard)
		{
			hardCountSave--;
		}
		Vector2 inMapVec;
		// The first tile enters heading (0,1), so it lands one cell ahead of the origin at (0, 0,
		// 130). Each later tile enters along the previous tile's outMapVec.
		if (nowIndex == 0)
		{
			inMapVec = new Vector2(0f, 1f);
		}
		else
		{
			inMapVec = loadmap[loadmap.Count - 1].outMapVec;
		}
		nowVec += inMapVec;
		Map map = Instantiate(maps[index], new Vector3(nowVec.x * 130f, 0f, nowVec.y * 130f), Quaternion.identity).GetComponent<Map>();
		map.gameObject.name = maps[index].name;
		map.ChooseRotateRandom(inMapVec);
		map.transform.parent = transform;
		loadmap.Add(map);
		// These lists grow together, so the same index in mapsName, mapsPosition and mapsAnlge
		// describes one tile; CreatLevel depends on this.
		mapIndex.Add(nowVec);
		mapsName.Add(map.gameObject.name);
		mapsPosition.Add(map.transform.position);
		mapsAnlge.Add(map.transform.eulerAngles);
		nowIndex++;
	}
}
