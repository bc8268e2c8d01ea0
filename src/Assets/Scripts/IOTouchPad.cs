/*
 * Turns pointer drags on a UI element into horizontal and vertical virtual-axis values for
 * CrossPlatformInputManager, and can also send a press-duration axis. Drag events store the latest
 * delta and mark the axes stale. Update pushes that delta once and sends zero on later frames, so
 * the axes drop back to zero as soon as drag events stop. Short releases fire the tap button, and
 * short, long-enough drags fire the swipe button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public partial class IOTouchPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public bool sendPressTime;
	public bool clamp01;

	private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis;
	private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis;
	private CrossPlatformInputManager.VirtualAxis pressTimeVirtualAxis;

	[Header("Axes and But")]
	public string horizontalAxisName = "Horizontal";
	public string verticalAxisName = "Vertical";
	public string pressTimeAxisName = "PressTime";
	public string tapButtonName = "Press";
	public string swipeButtonName = "Swipe";

	public float minSens = 0.1f;
	public float sensitivityX = 1f;
	public float sensitivityY = 1f;

	private float pressTime;
	private bool isPressed;
	private bool isDragged;
	Vector2 delta;
	bool axesUpToDate;

	void Update()
	{
		// Stale means a drag event arrived since the last frame. Sending the delta once and then
		// zero makes the axes report movement per frame rather than a held offset.
		if (axesUpToDate)
		{
			UpdateVirtualAxes(Vector2.zero);
		}
		else
		{
			UpdateVirtualAxes(delta);
		}
		axesUpToDate = true;

		if (sendPressTime)
		{
			// Seconds the pointer has been held, or 0 when released.
			pressTimeVirtualAxis.Update(!isPressed ? 0 : Time.time - pressTime);
		}
	}

	void CreateVirtualAxes()
	{
		CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);
		CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);
		CrossPlatformInputManager.UnRegisterVirtualAxis(pressTimeAxisName);

		// set axes to use
		horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(horizontalVirtualAxis);

		verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(verticalVirtualAxis);

		if (sendPressTime)
		{
			pressTimeVirtualAxis = new CrossPlatformInputManager.VirtualAxis(pressTimeAxisName);
			CrossPlatformInputManager.RegisterVirtualAxis(pressTimeVirtualAxis);
		}

		UpdateVirtualAxes(Vector2.zero);
	}

	void UpdateVirtualAxes(Vector2 value)
	{
		// Axes are created here on first use, so the first Update registers them.
		if (horizontalVirtualAxis == null || verticalVirtualAxis == null || (sendPressTime && pressTimeVirtualAxis == null))
			CreateVirtualAxes();

		if (value.magnitude == 0)
		{
			horizontalVirtualAxis.Update(0);
			verticalVirtualAxis.Update(0);
		}

		ApplySens(ref value);

		if (clamp01)
		{
			ClampValue(ref value);
		}

		horizontalVirtualAxis.Update(value.x);
		verticalVirtualAxis.Update(value.y);

		if (sendPressTime)
		{
			pressTimeVirtualAxis.Update(!isPressed ? 0 : Time.time - pressTime);
		}
	}

	void ApplySens(ref Vector2 value)
	{
		// The dead zone applies to the whole vector before scaling: a delta of (0.05, 0.05) has
		// magnitude about 0.07, which is under the default 0.1, so it becomes zero.
		if (value.magnitude < minSens)
			value = Vector2.zero;

		value.x *= sensitivityX;
		value.y *= sensitivityY;

	}

	void ClampValue(ref Vector2 value)
	{
		// Negative components become 0, so with this on only rightward and upward movement is
		// reported.
		value.x = Mathf.Clamp(value.x, 0f, 1f);
		value.y = Mathf.Clamp(value.y, 0f, 1f);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDragged = true;
	}


	public void OnDrag(PointerEventData eventData)
	{
		delta = eventData.delta;
		axesUpToDate = false;
	}


	public void OnUseDrag(BaseEventData bed)
	{
		// Throws InvalidCastException if given event data that is not pointer data.
		PointerEventData eventData = (PointerEventData)bed;

		OnDrag(eventData);

	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (Time.time - pressTime <= 0.3f)
		{
			// Distance is divided by screen width on both axes: on a 1280-wide screen, a 30-pixel
			// move gives about 0.023 and counts as a swipe.
			if (((eventData.position - eventData.pressPosition) / Screen.width).magnitude > 0.02f)
				CrossPlatformInputManager.SetButtonUp(swipeButtonName);
		}
		UpdateVirtualAxes(Vector2.zero);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		isPressed = true;
		pressTime = Time.time;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isPressed = false;
		// isDragged is cleared only after this test, so a press that started a drag never also
		// fires the tap button.
		if (Time.time - pressTime <= 0.3f && !isDragged)
			CrossPlatformInputManager.SetButtonUp(tapButtonName);
		isDragged = false;
	}
}
