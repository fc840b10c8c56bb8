using System;
using System.Collections.Generic;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// Holds the actions queued during Awake and runs them in the next Start or Update, when every
	/// Awake of the frame is over. The actions run in the order they were queued.
	/// </summary>
	public class ExecuteManager : MonoBehaviour, IExecuteManager {
		private readonly List<Action> LastAwakeActions = new List<Action>();

		public void RunOnLastAwake(Action action) {
			LastAwakeActions.Add(action);
		}

		/// <summary>
		/// The first frame of the level begins with the Starts, after all of the scene's Awakes,
		/// and this one comes before the Start of every object woken after it.
		/// </summary>
		private void Start() {
			RunLastAwakeActions();
		}

		/// <summary>
		/// Catches the actions of objects woken later in the level.
		/// </summary>
		private void Update() {
			RunLastAwakeActions();
		}

		private void RunLastAwakeActions() {
			if (LastAwakeActions.Count == 0) {
				return;
			}

			// Taken out first, so an action may queue another one for the next frame.
			var actions = LastAwakeActions.ToArray();
			LastAwakeActions.Clear();
			foreach (var action in actions) {
				action();
			}
		}
	}
}
