/*
 * Declares a single-action hint shown at a world position and hidden again.
 */
using UnityEngine;

namespace Mars
{
	public interface ITutorialSingleAction
	{
		void Show(Vector3 position);

		void Hide();
	}
}
