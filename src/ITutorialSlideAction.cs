/*
 * Declares a hint shown over a list of units that registers a SelectionTrailFinger controller.
 */
using System.Collections.Generic;

namespace Mars
{
	public interface ITutorialSlideAction
	{
		void Show(IList<IUnit> units);

		void Hide();

		void RegisterTrailController(SelectionTrailFinger trailController);
	}
}
