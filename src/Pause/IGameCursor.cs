/*
 * Declares a cursor that can be shown and hidden.
 */
using Mars.UI;
using UnityEngine;

namespace Mars.Pause
{
	public interface IGameCursor
	{
		void Show();

		void Hide();
	}
}
