/*
 * Wires the mission selector model to a horizontal selector view created from a prefab in Awake.
 * View input events call model methods, and model events drive view updates. A plain planet touch
 * is sent as a zero-delta camera rotation.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars.UI
{
	public class MissionSelectorPresenter : MonoBehaviour
	{
		MissionSelector Model;
		IHorizontalMissionSelectorView View;

		IResourceManager	ResourceManager;

		void Awake ()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			
			Model = GetComponent<MissionSelector>();

			// The view is created and parented under this object before any events are wired.
			var instance = ResourceManager.CreatePrefabInstance<Views>(Views.HorizontalMissionSelector);
			View = instance.GetComponentAs<IHorizontalMissionSelectorView>();

			View.SetParent(transform);

			View.MenuButtonTouched += Model.BackToMenu;
			View.StartButtonTouched += Model.StartMission;

			View.PlanetDragged += Model.RotateCamera;
			View.PlanetDragCompleted += Model.EndCameraRotation;
			View.PlanetTouched += () => Model.RotateCamera(Vector2.zero);
			View.MissionSelecting += Model.ActivateMarkerByMission;
			
			Model.MissionSelected += View.SelectMission;
			Model.Starting += View.SetMissionButtons;
			Model.MissionUnlocked += View.AddMissionButton;
			Model.CurrentMissionChanged += View.SetCurrentMission;
		}
	}
}
