/*
 * At Start, combines this object's children into static batches; the editor "clear" context menu
 * strips every EvolvePrefab component from the children.
 */
using UnityEngine;

public class BatchScene : MonoBehaviour
{

	void Start ()
	{
	    StaticBatchingUtility.Combine(gameObject);
	}


    [ContextMenu("clear")]
    private void ClearPre()
    {
        var prefabs = transform.GetComponentsInChildren<PrefabEvolution.EvolvePrefab>();

        for (int i = 0; i < prefabs.Length; i++)
        {
            DestroyImmediate(prefabs[i]);
        }
    }
}
