using Mars.ContextMenu;
using Mars.UI;
using Mars.UserInput;
using Mars.UserInput.Standalone;

namespace Mars
{
	public static partial class CompositionRoot
	{
		/// <summary>
		/// The level's input: the dispatcher and the PC input that feeds it, on the level's scope
		/// object. The scene's GameCamera must exist first.
		/// </summary>
		public static IUserInput GetUserInput()
		{
			return ForLevel<IUserInput>(() => {
				var scope = GetLevelScope();
				scope.AddComponent<UserInputDispatcher>();
				return scope.AddComponent<StandaloneUserInput>();
			});
		}

		public static IContextMenuMediator GetContextMenuMediator()
		{
			return ForLevel<IContextMenuMediator>(() => new ContextMenuMediator());
		}

		public static ICursor GetCursor()
		{
			return ForLevel<ICursor>(() => new Cursor(GetSpriteManager()));
		}

		public static SelectionTrail GetSelectionTrail()
		{
			return ForLevel(() => GetResourceManager().GetFromPool<SystemTools, SelectionTrail>(SystemTools.SelectionTrail));
		}

		/// <summary>
		/// The prefab is a canvas whose scaler matches the screen height, with the rectangle as a
		/// child.
		/// </summary>
		public static SelectionRect GetSelectionRect()
		{
			return ForLevel(() => GetResourceManager().GetFromPool<SystemTools>(SystemTools.SelectionRect).GetComponentInChildren<SelectionRect>());
		}
	}
}
