/*
 * Shows a rectangle-selection hint in which two sliding fingers move toward opposite corners of
 * the target rect. A SelectionRect is drawn between the fingers' latest positions. Awake wires the
 * slide events: the rectangle appears when finger 1 starts sliding and hides when it ends. Each
 * finger's move updates its stored position and then redraws the rectangle. SetSelectionBounds
 * rebuilds both fingers' paths, so Show can retarget the hint at a new rect.
 */
using UnityEngine;
using System.Collections.Generic;

using Evtebex.Utils;

namespace Mars
{
	public class TutorialFingerRectSelect : MonoBehaviour, ITutorialRectSelection
	{
		public SelectionRect SelectionRect;
		
		public TutorialFingerSlide2D FingerSlide1;
		public TutorialFingerSlide2D FingerSlide2;

		public Rect RectToSelect;

		Vector2 FingerPosition1;
		Vector2 FingerPosition2;

		void Awake()
		{
			SetSelectionBounds(RectToSelect);
			HideSelectionRect();

			FingerSlide1.SlideEnded += () => HideSelectionRect();
			FingerSlide1.SlideStarted += () => ShowSelectionRect();
		
			// These position handlers are subscribed before UpdateSelectionRect, and multicast
			// events call handlers in subscription order. This lets each redraw use the finger's
			// new position.
			FingerSlide1.SlideMoved += (position) => FingerPosition1 = position;
			FingerSlide2.SlideMoved += (position) => FingerPosition2 = position;
		
			FingerSlide1.SlideMoved += UpdateSelectionRect;
			FingerSlide2.SlideMoved += UpdateSelectionRect;
		}

		public void Show(Rect rect)
		{
			gameObject.SetActive(true);

			// The rectangle stays hidden until finger 1 reports the start of its slide.
			SelectionRect.Hide();
			SetSelectionBounds(rect);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetSelectionBounds(Rect rect)
		{
			FingerSlide1.Positions = new List<Vector2>();
			// Each finger starts at half its corner's coordinates and ends on the corner. For
			// example, xMin 100 and yMin 50 give a path from (50, 25) to (100, 50).
			Vector2 position = new Vector2(rect.xMin * 0.5f, rect.yMin * 0.5f);
			Vector2 positionOffset = new Vector2(rect.xMin, rect.yMin);
			FingerSlide1.Positions.Add(position);
			FingerSlide1.Positions.Add(positionOffset);

			FingerSlide2.Positions = new List<Vector2>();
			position = new Vector2(rect.xMax * 0.5f, rect.yMax * 0.5f);
			positionOffset = new Vector2(rect.xMax, rect.yMax);
			FingerSlide2.Positions.Add(position);
			FingerSlide2.Positions.Add(positionOffset);
		}

		void ShowSelectionRect()
		{
			SelectionRect.Show();
		}

		void HideSelectionRect()
		{
			SelectionRect.Hide();		
		}

		void UpdateSelectionRect(Vector2 position)
		{
			// The rectangle is built from the smaller x and the larger y of the two fingers, with
			// absolute width and height. This keeps the size positive whichever finger is left or
			// above.
			float xMin = FingerPosition1.x < FingerPosition2.x ? FingerPosition1.x : FingerPosition2.x;
			float yMax = FingerPosition1.y > FingerPosition2.y ? FingerPosition1.y : FingerPosition2.y;
			
			float width = Mathf.Abs(FingerPosition1.x - FingerPosition2.x);
			float height = Mathf.Abs(FingerPosition1.y - FingerPosition2.y);
			
			Rect rect = new Rect(xMin, yMax, width, height);
			
			SelectionRect.SetCanvasPoints(rect.min, rect.max);
		}

	}
}
