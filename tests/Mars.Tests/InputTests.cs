/*
 * Drives the standalone input by setting mouse and key states on Input frame by frame. It checks
 * selection, move and attack orders, the context menus, camera panning and zoom, and the input's
 * enable and lock switches. Each test first calls BuildScene, which builds a camera rig and a
 * large ground collider and takes the user input from CompositionRoot. The helpers turn world
 * points into screen positions through that camera, so clicks and drags land on units or ground.
 * Orders are observed through the promises returned by the player commands' Wait methods.
 */
using System;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Mars.UserInput;
using Mars.UserInput.Standalone;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Mars.Tests
{
	public class InputTests
	{
		/// <summary>
		/// BuildScene sets this and PointAt uses it, so BuildScene must run before any click, drag
		/// or pointing.
		/// </summary>
		private Camera Camera;

		public InputTests()
		{
			Frames.Reset();
			// Names each layer number after its Layers value, so a lookup of a layer by name gets
			// the matching number.
			foreach (Layers l in Enum.GetValues(typeof(Layers)))
				LayerMask.SetLayerName((int)l, l.ToString());
		}

		[Fact]
		public void ADragSelectsTheUnitsInItsRectangleAndARightClickSendsThemThere()
		{
			BuildScene();
			var first = Spawn(Units.Marine, new Vector3(-3f, 0f, 0f));
			var second = Spawn(Units.Marine, new Vector3(3f, 0f, 2f));
			var outside = Spawn(Units.Marine, new Vector3(15f, 0f, 0f));
			var target = new Vector3(-10f, 0f, 12f);
			// Waits for a move order to the target; the right click below gives it.
			var moveOrdered = WaitMove(target);

			// The rectangle spans x −6 to 6 and z −3 to 5. It holds the marines at (−3, 0) and (3,
			// 2) but not the one at x 15.
			Drag(new Vector3(-6f, 0f, -3f), new Vector3(6f, 0f, 5f));
			Assert.True(first.IsMarkedAsSelected);
			Assert.True(second.IsMarkedAsSelected);
			Assert.False(outside.IsMarkedAsSelected);
			// The dashed marks of the drag are gone once it has ended.
			Assert.False(IsDashedMarkShown(first));
			Assert.False(IsDashedMarkShown(second));

			var firstDistance = Vector3.Distance(first.GroundPosition, target);
			var secondDistance = Vector3.Distance(second.GroundPosition, target);
			Click(1, target);
			Frames.RunSeconds(2f);
			Assert.True(moveOrdered());
			// Each selected marine must have come at least 1 m closer to the target in 2 s, while
			// the unselected one stays where it was.
			Assert.True(Vector3.Distance(first.GroundPosition, target) < firstDistance - 1f);
			Assert.True(Vector3.Distance(second.GroundPosition, target) < secondDistance - 1f);
			Assert.Equal(new Vector3(15f, 0f, 0f), outside.GroundPosition);
		}

		[Fact]
		public void ClickingAKazarmaOpensItsMenuWithPricesAndLocksAndItsMarineItemOrdersAMarine()
		{
			BuildScene();
			var mission = new GameObject("Mission").AddComponent<TestBuildMenu>();
			var kazarma = Spawn(Units.Kazarma, Vector3.zero);
			Frames.Run();
			// Before any order the mission holds 200 Karmium.
			Assert.Equal(200, mission.Karmium);

			Click(0, kazarma.GroundPosition);
			var view = Object.FindObjectOfType<KazarmaMenuViewPC>();
			Assert.Equal("100", view.MarinePriceText.text);
			Assert.Equal("150", view.BazookaPriceText.text);
			Assert.Equal("200", view.MortarPriceText.text);
			Assert.Equal(1f, view.MortarPriceCanvas.alpha);

			view.MarineButton.onClick.Invoke();
			// The marine's 100 leaves 100, below the Bazooka's 150 and the Mortar's 200, so those
			// two price canvases fade to alpha 0.4.
			Assert.Equal(100, mission.Karmium);
			// What is left no longer pays for a Bazooka or a Mortar.
			Assert.Equal(1f, view.MarinePriceCanvas.alpha);
			Assert.Equal(0.4f, view.BazookaPriceCanvas.alpha);
			Assert.Equal(0.4f, view.MortarPriceCanvas.alpha);

			Frames.RunSeconds(2f);
			// Two seconds are enough for the ordered marine to appear in the repository.
			Assert.Equal(1, CompositionRoot.GetUnitRepository().CountOf(Units.Marine));

			// A click on the ground closes the menu.
			var closed = false;
			CompositionRoot.GetContextMenuMediator().MenuHiding += () => closed = true;
			Click(0, new Vector3(-10f, 0f, 12f));
			Assert.True(closed);
		}

		[Fact]
		public void AKazarmaBuiltOnAPlaceholderTrainsAMarineThatWalksToARightClickedPointAndKillsAHunter()
		{
			BuildScene();
			new GameObject("Mission").AddComponent<TestMission>();
			var repository = CompositionRoot.GetUnitRepository();
			var placeholder = Spawn(Units.BuildingPlaceholder, Vector3.zero);
			Frames.Run();

			// A click on the placeholder opens its menu, whose Kazarma item builds one on the spot.
			Click(0, placeholder.GroundPosition);
			Object.FindObjectOfType<BuildingMenuViewPC>().KazarmaButton.onClick.Invoke();
			Frames.RunSeconds(2f);
			var kazarma = repository.FirstOrDefault(Units.Kazarma);
			Assert.Equal(Vector3.zero, kazarma.GroundPosition);
			Click(0, kazarma.GroundPosition);
			Object.FindObjectOfType<KazarmaMenuViewPC>().MarineButton.onClick.Invoke();
			// Three seconds for the second Kazarma's marine to appear.
			Frames.RunSeconds(3f);
			var marine = repository.FirstOrDefault(Units.Marine);

			// A left click selects the marine, a right click sends it.
			Click(0, marine.GroundPosition);
			Assert.True(marine.IsMarkedAsSelected);
			var point = new Vector3(-10f, 0f, 10f);
			Click(1, point);
			Frames.RunSeconds(6f);
			// Six seconds bring the marine within 1.5 m of the point.
			Assert.True(Vector3.Distance(marine.GroundPosition, point) < 1.5f);

			// A right click on a hunter out of the marine's sight, and the marine shoots it dead.
			var hunter = Spawn(Units.Hunter, new Vector3(-10f, 0f, 25f));
			Frames.RunSeconds(1f);
			// A second after the hunter appears, the marine has still not left the point.
			Assert.True(Vector3.Distance(marine.GroundPosition, point) < 1.5f);
			Click(1, hunter.GroundPosition);
			Frames.RunSeconds(5f);
			Assert.True(hunter.IsDead());
			Assert.False(marine.IsDead());
		}

		[Fact]
		public void InputDisabledByTheMissionChangesNothingUntilEnabled()
		{
			var input = BuildScene();
			var marine = Spawn(Units.Marine, new Vector3(-3f, 0f, 0f));
			var other = Spawn(Units.Marine, new Vector3(3f, 0f, 0f));
			var cameraPosition = Camera.transform.position;
			var touches = 0;
			input.SceneTouched += () => touches++;
			// The other marine is selected through the army, not the input, so there is a
			// selection that the disabled input must leave alone.
			CompositionRoot.GetHumanArmy().SelectSingle(other);

			input.Disable();
			Click(0, marine.GroundPosition);
			Drag(new Vector3(-6f, 0f, -3f), new Vector3(6f, 0f, 5f));
			Click(1, new Vector3(-10f, 0f, 12f));
			Input.SetKey(KeyCode.LeftArrow, true);
			Input.SetAxis("Mouse ScrollWheel", 1f);
			// Thirty frames with the left arrow and the wheel held, then thirty released, give the
			// camera time to move if the input let it.
			Frames.Run(30);
			Input.SetKey(KeyCode.LeftArrow, false);
			Input.SetAxis("Mouse ScrollWheel", 0f);
			Frames.Run(30);
			Assert.False(marine.IsMarkedAsSelected);
			Assert.True(other.IsMarkedAsSelected);
			Assert.Equal(new Vector3(3f, 0f, 0f), other.GroundPosition);
			Assert.True(Vector3.Distance(cameraPosition, Camera.transform.position) < 0.01f);
			// Selection, position, camera and touch count are all as before.
			Assert.Equal(0, touches);

			input.Enable();
			Click(0, marine.GroundPosition);
			Assert.True(marine.IsMarkedAsSelected);
			Assert.False(other.IsMarkedAsSelected);
			// Once enabled, one click selects the marine alone and counts as one touch.
			Assert.Equal(1, touches);
		}

		[Fact]
		public void LeftClicksSelectOneUnitAddWithShiftAndDeselectOnTheGround()
		{
			BuildScene();
			var first = Spawn(Units.Marine, new Vector3(-3f, 0f, 0f));
			var second = Spawn(Units.Marine, new Vector3(3f, 0f, 0f));

			Click(0, first.GroundPosition);
			Click(0, second.GroundPosition);
			// A plain click replaces the selection.
			Assert.False(first.IsMarkedAsSelected);
			Assert.True(second.IsMarkedAsSelected);

			Input.SetKey(KeyCode.LeftShift, true);
			Click(0, first.GroundPosition);
			Input.SetKey(KeyCode.LeftShift, false);
			// With Shift held, the click adds the unit to the selection.
			Assert.True(first.IsMarkedAsSelected);
			Assert.True(second.IsMarkedAsSelected);

			// A drag over empty ground keeps the selection; a click there clears it.
			Drag(new Vector3(-20f, 0f, 10f), new Vector3(-12f, 0f, 16f));
			Assert.True(first.IsMarkedAsSelected);
			Click(0, new Vector3(-10f, 0f, 12f));
			Assert.False(first.IsMarkedAsSelected);
			Assert.False(second.IsMarkedAsSelected);
		}

		[Fact]
		public void TheAttackKeyWithAClickFocusesFireOnAnEnemyOrMovesAggressivelyAndARightClickOnAnEnemyAttacksIt()
		{
			BuildScene();
			var commands = CompositionRoot.GetPlayerCommands();
			var marine = Spawn(Units.Marine, new Vector3(-3f, 0f, 0f));
			var alien = Spawn(Units.Hunter, new Vector3(8f, 0f, 10f));
			var target = new Vector3(-10f, 0f, 12f);
			var focused = false;
			// Each Wait promise flips its flag when that order is given. moved stays false to show
			// that the attack key's clicks never give a plain move.
			commands.WaitFocusFire(alien).Done(() => focused = true);
			var movedAggressively = false;
			commands.WaitAggressiveMove(Marker(target)).Done(() => movedAggressively = true);
			var moved = WaitMove(target);
			Click(0, marine.GroundPosition);

			// The attack key armed, a right click disarms it without an order.
			Press(KeyCode.A);
			Click(1, target);
			Assert.False(moved());
			Press(KeyCode.A);
			// With the key armed again, a left click on the enemy focuses fire and keeps the
			// marine selected.
			Click(0, alien.GroundPosition);
			Assert.True(focused);
			Assert.True(marine.IsMarkedAsSelected);
			Press(KeyCode.A);
			// With the key armed, a left click on ground gives an aggressive move instead of a
			// plain one.
			Click(0, target);
			Assert.True(movedAggressively);
			Assert.False(moved());

			focused = false;
			commands.WaitFocusFire(alien).Done(() => focused = true);
			// Without the key, a right click on the enemy also focuses fire.
			Click(1, alien.GroundPosition);
			Assert.True(focused);
		}

		[Fact]
		public void TheArrowKeysPanAndTheWheelZoomsUnlessTheCameraIsLocked()
		{
			var input = BuildScene();
			// The arrow keys pan root, the rig. Camera is its child, and its height is what the
			// wheel changes.
			var root = CompositionRoot.GetGameCamera().transform;
			var cameraHeight = Camera.transform.position.y;

			input.LockCamera();
			Input.SetKey(KeyCode.RightArrow, true);
			Frames.Run(30);
			// While locked, 30 frames of the right arrow leave the rig at x 0.
			Assert.Equal(0f, root.position.x);

			input.UnlockCamera();
			Frames.Run(30);
			Input.SetKey(KeyCode.RightArrow, false);
			// Unlocked, the same 30 frames move it more than 10 along x.
			Assert.True(root.position.x > 10f);

			Input.SetAxis("Mouse ScrollWheel", 0.1f);
			Frames.Run();
			Input.SetAxis("Mouse ScrollWheel", 0f);
			// One frame of wheel at 0.1, then 100 frames, lower the camera more than 2 below its
			// settled height.
			Frames.Run(100);
			Assert.True(Camera.transform.position.y < cameraHeight - 2f);
		}

		/// <summary>
		/// What the mission scene holds for the input: the camera rig and the ground. Then the
		/// level's input, and frames until the camera has settled.
		/// </summary>
		private IUserInput BuildScene()
		{
			var rig = new GameObject("GameCamera");
			var cameraObject = new GameObject("Camera");
			cameraObject.transform.SetParent(rig.transform, false);
			// The camera sits 30 above and 20 behind the rig's origin.
			cameraObject.transform.localPosition = new Vector3(0f, 30f, -20f);
			Camera = cameraObject.AddComponent<Camera>();
			rig.AddComponent<GameCamera>();

			// The sphere has radius 10000 and its centre is 10000 below the origin, so its top
			// touches y = 0. The points at height 0 that the tests use therefore lie on its
			// surface, where it is nearly flat.
			var ground = new GameObject("Ground") { layer = (int)Layers.ApexTerrain };
			ground.transform.position = new Vector3(0f, -10000f, 0f);
			ground.AddComponent<SphereCollider>().radius = 10000f;

			var input = CompositionRoot.GetUserInput();
			Frames.Run(100);
			return input;
		}

		/// <summary>
		/// A unit from its prefab, whose body the input finds it by.
		/// </summary>
		private static IUnit Spawn(Units unitType, Vector3 position)
		{
			// Takes the unit from the resource manager's pool and moves it; the IUnit is the
			// component on the pooled object.
			var unit = CompositionRoot.GetResourceManager().GetFromPool(unitType);
			unit.transform.position = position;
			return unit.GetComponentAs<IUnit>();
		}

		private static bool IsDashedMarkShown(IUnit unit)
		{
			// Looks only at direct children whose names start with Dashed.
			foreach (Transform child in unit.Transform)
			{
				if (child.name.StartsWith("Dashed") && child.gameObject.activeSelf)
					return true;
			}
			return false;
		}

		private static IPointMarker Marker(Vector3 position)
		{
			// A bare DestinationMarker at the point, passed to the Wait methods as the expected
			// destination.
			var marker = new GameObject("Marker").AddComponent<DestinationMarker>();
			marker.transform.position = position;
			return marker;
		}

		/// <summary>
		/// Whether the player has since moved the selection to the point.
		/// </summary>
		private static Func<bool> WaitMove(Vector3 point)
		{
			var moved = false;
			CompositionRoot.GetPlayerCommands().WaitMove(Marker(point)).Done(() => moved = true);
			// The closure reads the captured flag, so each call sees whether Done has fired by
			// then.
			return () => moved;
		}

		private void PointAt(Vector3 point)
		{
			// The world point goes to the screen through the test camera, then a frame lets the
			// input read the new position.
			Input.mousePosition = Camera.WorldToScreenPoint(point);
			Frames.Run();
		}

		/// <summary>
		/// Ends with frames past the double-click time.
		/// </summary>
		private void Click(int button, Vector3 point)
		{
			PointAt(point);
			// The button is down for exactly one frame before release.
			Input.SetMouseButton(button, true);
			Frames.Run();
			Input.SetMouseButton(button, false);
			Frames.Run(30);
		}

		private void Drag(Vector3 from, Vector3 to)
		{
			PointAt(from);
			Input.SetMouseButton(0, true);
			Frames.Run();
			// The button stays down while the pointer moves to the end point, and is released in
			// the frame the pointer arrives.
			PointAt(to);
			Input.SetMouseButton(0, false);
			Frames.Run(30);
		}

		private static void Press(KeyCode key)
		{
			// Down for one frame and up for one, so the key is seen as a single press.
			Input.SetKey(key, true);
			Frames.Run();
			Input.SetKey(key, false);
			Frames.Run();
		}
	}
}
