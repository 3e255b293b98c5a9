using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The passenger prefabs a stop picks from when it fills its crowd.
/// </summary>
public class CriminalLoader : MonoBehaviour
{
    public List<DancePeople> criminalPrefabs = new List<DancePeople>();
}
