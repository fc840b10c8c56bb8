/*
 * Positions and sizes a UI rectangle from two corner points, given either as viewport fractions or
 * in canvas units. Show must run before SetViewportPoints, because only Show fetches the parent
 * CanvasScaler and checks that it matches on screen height.
 */
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars
{
	public class SelectionRect : MonoBehaviour
	{
		RectTransform RectTransform;
		CanvasScaler CanvasScaler;
		
		public Rect Rect { get; private set; }
		
		void Awake()
		{
			RectTransform = GetComponent<RectTransform>();
		}

		public void SetViewportPoints(Vector2 point1, Vector2 point2)
		{
			var referenceResolution = CanvasScaler.referenceResolution.y;
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			
			// The canvas is scaled by height, so its height in canvas units is the reference
			// height and its width follows the screen aspect. With a reference height of 1080 on a
			// 1920x1080 screen, ratio is about 1.78 and referenceWidth is 1920, so viewport x 0.5
			// becomes 960.
			var ratio = screenWidth / screenHeight;
			var referenceWidth = referenceResolution * ratio;

			var width = Mathf.Abs(point1.x - point2.x) * referenceWidth;
			var height = Mathf.Abs(point1.y - point2.y) * referenceResolution;
			// The lower-left corner becomes the position, so the two points may be given in any
			// order.
			var x = point1.x < point2.x ? point1.x : point2.x;
			var y = point1.y < point2.y ? point1.y : point2.y;
			var referenceX = x * referenceWidth;
			var referenceY = y * referenceResolution;
			
			var localPosition = new Vector2(referenceX, referenceY);
			RectTransform.localPosition = localPosition;
			RectTransform.sizeDelta = new Vector2(width, height);
		}

		public void SetCanvasPoints(Vector2 point1, Vector2 point2)
		{
			var width = Mathf.Abs(point1.x - point2.x);
			var height = Mathf.Abs(point1.y - point2.y);
			var x = point1.x < point2.x ? point1.x : point2.x;
			var y = point1.y < point2.y ? point1.y : point2.y;
			
			var localPosition = new Vector2(x, y);
			RectTransform.localPosition = localPosition;
			RectTransform.sizeDelta = new Vector2(width, height);
		}

		public void Show()
		{
			CanvasScaler = GetComponentInParent<CanvasScaler>();
			var matchModeIsWidthOrHeight = (CanvasScaler.screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight);
			// A matchWidthOrHeight of 1 means the canvas matches on height alone, which the
			// viewport conversion relies on; any other setup throws before the object is shown.
			var useScreenHeight = CanvasScaler.matchWidthOrHeight == 1;
			if (!matchModeIsWidthOrHeight || !useScreenHeight)
			{
				throw new UnityException("Canvas scaler has wrong match mode");
			}
			
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
