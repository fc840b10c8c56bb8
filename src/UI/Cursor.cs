/*
 * Wraps Unity's hardware cursor: the constructor starts with the move cursor, and SetCursor picks
 * the texture and hotspot for each cursor type.
 */
using UnityEngine;

namespace Mars.UI {
	public class Cursor : ICursor {
		SpriteManager SpriteManager;
		
		public Cursor(SpriteManager spriteManager) {
			SpriteManager = spriteManager;

			SetCursor(CursorType.Idle);
		}

		public void SetCursor(CursorType type) {
			Texture2D tex = SpriteManager.MoveCursor;

			switch (type) {
			case CursorType.Idle:
				tex = SpriteManager.MoveCursor;
				UnityEngine.Cursor.SetCursor(tex, Vector2.zero, CursorMode.Auto);
				break;
			case CursorType.Attack:
				tex = SpriteManager.AttackCursor;
				// The attack cursor is centred on the pointer, so a 32×32 texture gets hotspot
				// (16, 16); the other types use the top-left corner.
				Vector2 hotSpot = new Vector2((float)tex.width * .5f, (float)tex.height * .5f);
				UnityEngine.Cursor.SetCursor(tex, hotSpot, CursorMode.Auto);
				break;
			default:
				tex = SpriteManager.MoveCursor;
				UnityEngine.Cursor.SetCursor(tex, Vector2.zero, CursorMode.Auto);
				break;
			}
		}
	}
}
