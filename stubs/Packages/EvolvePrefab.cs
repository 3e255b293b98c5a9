// Plain stand-in of the Prefab Evolution editor package: a component with no members.
using UnityEngine;

namespace PrefabEvolution
{
    public class EvolvePrefab : MonoBehaviour
    {
    }
}
