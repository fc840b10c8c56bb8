// Stand-in for the Unity engine (UnityEngine.UI): uGUI controls that keep their values and draw nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public class AnimationTriggers
	{
		public string normalTrigger { get; set; } = "Normal";
		public string highlightedTrigger { get; set; } = "Highlighted";
		public string pressedTrigger { get; set; } = "Pressed";
		public string disabledTrigger { get; set; } = "Disabled";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public AnimationTriggers animationTriggers { get; set; } = new AnimationTriggers();
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Text : MaskableGraphic
	{
		string value = string.Empty;

		public virtual string text
		{
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		Vector2 position;

		public RectTransform content;
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		// The stand-in keeps the position itself (there is no layout); a change is reported at once.
		public Vector2 normalizedPosition
		{
			get { return position; }
			set { SetNormalizedPosition(value); }
		}

		public float horizontalNormalizedPosition
		{
			get { return position.x; }
			set { SetNormalizedPosition(new Vector2(value, position.y)); }
		}

		public float verticalNormalizedPosition
		{
			get { return position.y; }
			set { SetNormalizedPosition(new Vector2(position.x, value)); }
		}

		void SetNormalizedPosition(Vector2 value)
		{
			if (value.x == position.x && value.y == position.y)
			{
				return;
			}
			position = value;
			onValueChanged.Invoke(position);
		}
	}

	public class Slider : Selectable
	{
		float current;

		/// <summary>
		/// Changing minValue or maxValue here leaves the current value as it is, unlike Unity,
		/// which clamps it again to the new range.
		/// </summary>
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;

		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class Scrollbar : Selectable
	{
		float current;
		float sizeValue = 0.2f;

		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp01(value); }
		}

		public float size
		{
			get { return sizeValue; }
			set { sizeValue = Mathf.Clamp01(value); }
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScreenMatchMode
		{
			MatchWidthOrHeight = 0,
			Expand = 1,
			Shrink = 2
		}

		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight { get; set; }
	}
}
