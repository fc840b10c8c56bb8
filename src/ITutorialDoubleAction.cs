/*
 * Declares a double-action hint shown at a world position and hidden again.
 */
using UnityEngine;

namespace Mars
{
	public interface ITutorialDoubleAction
	{
		void Show(Vector3 position);

		void Hide();
	}
}
