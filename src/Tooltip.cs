/*
 * Creates tutorial finger hints through the view factory, placing world-space hints on the
 * mission's world panel and the rectangle-selection hint on the tooltip panel. The
 * promise-returning methods hide their finger when the awaited click or selection completes. The
 * void Show methods store the created view so that the matching Hide can hide it later. Each Show
 * creates a new view and overwrites the stored reference, so Hide reaches only the most recent
 * one. Calling a Hide before its Show does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using Mars.UI;

using Mars.ContextMenu;
using Mars.Mission;

namespace Mars
{
	public class Tooltip : ITooltip
	{
		IViewFactory ViewFactory;
		MissionUIRoot MissionUIRoot;
		IResourceManager ResourceManager;

		ITutorialSingleAction FingerTap;
		ITutorialDoubleAction FingerDoubleTap;
		ITutorialSlideAction TutorialFingerSlide;
		ITutorialRectSelection TutorialFingerRectSelect;

		public Tooltip (IResourceManager resourceManager, MissionUIRoot missionUIRoot, IViewFactory viewFactory)
		{
			ResourceManager = resourceManager;
			MissionUIRoot = missionUIRoot;
            ViewFactory = viewFactory;
		}

		public IPromise ShowFingerTap(IClickable target)
		{
			// This finger is kept only in a local variable, so HideFingerTap cannot reach it. It
			// hides only when the target reports a click.
			ITutorialSingleAction finger = ViewFactory.CreateSingleAction(MissionUIRoot.WorldPanel);
			finger.Show(target.Transform.position);

			IPromise promise = target.WaitForClick();
			promise.Done(() => {
				finger.Hide();
            });
			return promise;
		}

		public void ShowFingerTap(Vector3 position)
		{
			FingerTap = ViewFactory.CreateSingleAction(MissionUIRoot.WorldPanel);
			FingerTap.Show(position);
		}

		public void HideFingerTap()
		{
            if (FingerTap != null)
            {
                FingerTap.Hide();
            }
		}

		public void ShowFingerDoubleTap(IUnit unit)
		{
			FingerDoubleTap = ViewFactory.CreateDoubleAction(MissionUIRoot.WorldPanel);
			FingerDoubleTap.Show(unit.GroundPosition);
		}

		public void HideFingerDoubleTap()
		{
			if (FingerDoubleTap != null)
			{
				FingerDoubleTap.Hide();
			}
		}

		public void ShowFingerSlide(IList<IUnit> units)
		{
			TutorialFingerSlide = ViewFactory.CreateSlideAction(MissionUIRoot.WorldPanel);
			TutorialFingerSlide.Show(units);
		}

		public void HideFingerSlide()
		{
			if (TutorialFingerSlide != null)
			{
				TutorialFingerSlide.Hide();
			}
		}

		public void ShowFingerRectSelect(Rect rect)
		{
			// The rectangle hint uses screen-space rect coordinates, so it goes on the tooltip
			// panel rather than the world panel.
			TutorialFingerRectSelect = ViewFactory.CreateRectSelection(MissionUIRoot.TooltipPanel);
			TutorialFingerRectSelect.Show(rect);
		}

		public void HideFingerRectSelect()
		{
			if (TutorialFingerRectSelect != null)
			{
				TutorialFingerRectSelect.Hide();
			}
		}

		public IPromise WaitForFingerTapOnMenu(IContextMenu menu, Units menuItem)
		{
			// The menu draws and resolves this hint itself; the tooltip keeps no reference to it.
			return menu.ShowFingerTap(menuItem);
		}

		public IPromise WaitForDoubleTapSelection(IUnit unit, UnitGroup unitGroup)
		{
			// The view is stored in the shared FingerDoubleTap field, so HideFingerDoubleTap can
			// also hide it before the group is selected, and a later double-tap Show replaces it.
			FingerDoubleTap = ViewFactory.CreateDoubleAction(MissionUIRoot.WorldPanel);
			FingerDoubleTap.Show(unit.GroundPosition);

			IPromise promise = unitGroup.WaitForSelected();
			promise.Done(() => {
				FingerDoubleTap.Hide();
			});

			return promise;
		}
	}
}
