/*
 * Scales the event system's drag threshold by screen DPI over 160, never below its default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CyneVik.Utils
{
	public class DragThreshold : MonoBehaviour
	{
		void Start()
		{
			int defaultThreshold = EventSystem.current.pixelDragThreshold;
			EventSystem.current.pixelDragThreshold = Mathf.Max( defaultThreshold, (int) ( defaultThreshold * Screen.dpi / 160f ) );
		}
	}
}
