/*
 * Turns a horizontal mouse or touch drag into a single garage step. Input is polled every frame
 * wherever the press happens; the pointer-down handler does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchMoveBtn : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private Vector3 lastTouchPos;

	private bool isDragging;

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
			isDragging = true;
		}
		if (isDragging)
		{
			// The drag is measured from the press point in screen pixels. Example: pressing at x
			// 100 and moving to 97 gives 3, which calls OnRight, while moving to 103 gives -3,
			// which calls OnLeft.
			Vector3 drag = lastTouchPos - Input.mousePosition;
			if (drag.x > 2f)
			{
				// Clears isDragging so one drag moves only one step, not one step per frame.
				isDragging = false;
				Garage.instanse.OnRight();
			}
			else if (drag.x < -2f)
			{
				isDragging = false;
				Garage.instanse.OnLeft();
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			isDragging = false;
		}
	}
}
