/*
 * Declares a hint shown over a Rect, hidden, and given its own selection bounds.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
	public interface ITutorialRectSelection
	{
		void Show(Rect rect);

		void Hide();

		void SetSelectionBounds(Rect rect);
	}
}
