/*
 * Declares a hint placed at a world position, with a matching Hide.
 */
using UnityEngine;

namespace Mars
{
	public interface ITutorialHint
	{
		void Show(Vector3 position);

		void Hide();
	}
}
