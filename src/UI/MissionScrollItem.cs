/*
 * One text entry in the mission scroll list. It holds its mission, reports clicks to the callback
 * given in Initialize, and switches or fades its text colour.
 */
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;
using DaikonForge.Tween;
using Action = System.Action;

namespace Mars.UI
{
	public class MissionScrollItem : MonoBehaviour
	{
		public Missions Mission { get; private set; }

		Text TextName;

		System.Action<MissionScrollItem> Callback = value => {};

		public Color DefaultColor 	 = Color.white;
		public Color HighlightColor  = Color.white;

		void Awake()
		{
			TextName = GetComponentInChildren<Text>();
		}

		/// <summary>
		/// Needs TextName, which Awake sets, so call this only on an awakened instance.
		/// </summary>
		public void Initialize(string name, Missions mission, System.Action<MissionScrollItem> callback)
		{
			Mission = mission;
			TextName.text = name;
			Callback = callback;
		}

		public void Click()
		{
			Callback(this);
		}

		public void SetHighlighted(bool isHighlight)
		{
			if (isHighlight)
				TextName.color = HighlightColor;
			else
				TextName.color = DefaultColor;
		}

		public void AnimateAppear()
		{
			var tween = new Tween<Color>();
			// Fades the text from transparent black to DefaultColor in 0.5 s of scaled time.
			tween
				.SetDuration(0.5f)
				.SetTimeScaleIndependent(false)
				.SetStartValue(new Color(0,0,0,0))
				.SetEndValue(DefaultColor)
				.OnExecute(color => TextName.color = color);
			tween.Play();
		}
	}
}
