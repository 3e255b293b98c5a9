using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a horizontal drag over 2 pixels into one garage step.
/// </summary>
public class TouchMoveBtn : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private Vector3 lastTouchPos;

	private bool flag;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	private void Update()
	{
		TouchMove();
	}

	private void TouchMove()
	{
		if (Input.GetMouseButtonDown(0))
		{
			lastTouchPos = Input.mousePosition;
			flag = true;
		}
		if (flag)
		{
			Vector3 vector = lastTouchPos - Input.mousePosition;
			if (vector.x > 2f)
			{
				// Clears the flag so one drag moves only one step, not one step per frame.
				flag = false;
				Garage.instanse.OnRight();
			}
			else if (vector.x < -2f)
			{
				flag = false;
				Garage.instanse.OnLeft();
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			flag = false;
		}
	}
}
