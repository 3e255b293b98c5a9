/*
 * Shows targetObject while a matching collider is inside this trigger and hides it again when that
 * collider leaves. It can also hide the object at start.
 */
using UnityEngine;

public class ObjectActiveTrigger : MonoBehaviour
{
	public GameObject targetObject;

	public string targetLayerName;

	public bool hideObjectInStart = true;

	public string targetKeyWords = "car";

	public bool TriggerCondition(Collider other)
	{
		// A collider matches when its root object is on the named layer, it is not itself a
		// trigger, and its name contains targetKeyWords. An empty keyword matches any name.
		if (other.transform.root.gameObject.layer == LayerMask.NameToLayer(targetLayerName) && !other.isTrigger && (string.IsNullOrEmpty(targetKeyWords) || other.gameObject.name.Contains(targetKeyWords)))
		{
			return true;
		}
		return false;
	}

	public void Awake()
	{
		if (targetObject == null)
		{
			enabled = false;
		}
	}

	private void Start()
	{
		if (targetObject != null)
		{
			if (hideObjectInStart)
			{
				targetObject.SetActive(false);
			}
		}
		else
		{
			enabled = false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (TriggerCondition(other))
		{
			ToggleObjectActive(true);
		}
	}

	private void ToggleObjectActive(bool targetState)
	{
		// Calls SetActive only when the state actually changes.
		if (targetObject != null && targetObject.activeSelf != targetState)
		{
			targetObject.SetActive(targetState);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (TriggerCondition(other))
		{
			ToggleObjectActive(false);
		}
	}
}
