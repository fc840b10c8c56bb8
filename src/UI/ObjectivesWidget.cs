/*
 * Keeps a vertical stack of objective rows, keyed by growing integer ids, and animates rows in,
 * out and into place. Adds take a pooled ObjectiveItem and fade it in, then RefreshPositions
 * slides every row to its slot in id order. Removes fade a row out before the gap closes. Promises
 * from adds and RemoveAll share one timer.
 */
using System.Collections.Generic;
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UI
{
	public class ObjectivesWidget : MonoBehaviour, IObjectivesWidget
	{
		/// <summary>
		/// Rows are sorted by id, and ids only grow, so iteration follows insertion order and fixes
		/// each row's slot.
		/// </summary>
		private SortedDictionary<int, ObjectiveItem> Items = new SortedDictionary<int, ObjectiveItem>();
		private const float Spacing = 20f;
		private const float ItemHeight = 100f;		
		private const float AppearTime = .2f;

		/// <summary>
		/// The counter is incremented before use, so the first id is 1 and no id is reused.
		/// </summary>
		private int CurrentID = 0;
		private Tween<float> PositionTween = new Tween<float>();

		TweenWait LocalTimer;
		private readonly List<Deferred> PendingDeferreds = new List<Deferred>();

		private ILocalization Localization;
		private IResourceManager ResourceManager;

		void Awake()
		{
			Localization = CompositionRoot.GetLocalization();
			ResourceManager = CompositionRoot.GetResourceManager();
			LocalTimer = new TweenWait(AppearTime);
			LocalTimer.SetIsTimeScaleIndependent(true);
		}

		public IPromise Add(string messageKey, out int id)
		{
			var deferred = new Deferred();

			var item = ResourceManager.GetFromPool<Widgets, ObjectiveItem>(Widgets.ObjectiveItem);
			item.transform.SetParent(transform, false);
			// The row starts one slot below where it will land. With 2 rows present it starts at y
			// = -3 * 120 = -360, then RefreshPositions moves it to -240.
			item.transform.localPosition = new Vector3(0, -(Items.Count + 1) * (ItemHeight + Spacing), 0);

			var text = Localization[messageKey];
			item.Show(text, AppearTime);

			CurrentID++;
			id = CurrentID;
			Items.Add(id, item);
			RefreshPositions();
			// All adds share one timer, so each call restarts it. The promise completes AppearTime
			// after the latest call, not when the fade ends.
			RestartTimer(deferred);
			return deferred;
		}

		public IPromise AddValue(string message, out int id)
		{
			var deferred = new Deferred();

			var item = ResourceManager.GetFromPool<Widgets, ObjectiveItem>(Widgets.ObjectiveItem);
			item.transform.SetParent(transform, false);
			item.transform.localPosition = new Vector3(0, -(Items.Count + 1) * (ItemHeight + Spacing), 0);
			// Unlike Add, the text is shown exactly as given, with no localization lookup.
			item.Show(message, AppearTime);
			CurrentID++;
			id = CurrentID;
			Items.Add(id, item);
			RefreshPositions();

			RestartTimer(deferred);

			return deferred;
		}

		public void ChangeValue(int id, string message)
		{
			// An id that is not present makes the indexer throw KeyNotFoundException.
			Items[id].SetText(message);
		}

		public IPromise Remove(int objectiveID)
		{
			var deferred = new Deferred();

			var item = Items[objectiveID];

			// The row leaves the dictionary at once, so later adds and refreshes skip it. After
			// its fade it is deactivated, the remaining rows slide up, and the promise resolves.
			Items.Remove(objectiveID);
			item.Hide(AppearTime)
				.Done(() => item.gameObject.SetActive(false))
				.Done(RefreshPositions)
				.Done(() => deferred.Resolve());
			
			return deferred;
		}

		public IPromise RemoveAll()
		{
			var deferred = new Deferred();

			foreach (var pair in Items)
			{
				var item = pair.Value;

				item.Hide(AppearTime)
					.Done(() => item.gameObject.SetActive(false));
			}

			Items.Clear();
			RestartTimer(deferred);

			return deferred.Promise();
		}

		private void RestartTimer(Deferred deferred)
		{
			PendingDeferreds.Add(deferred);
			LocalTimer.Stop();
			LocalTimer.OnCompleted(tween => ResolvePending());
			LocalTimer.Play();
		}

		private void ResolvePending()
		{
			// The list is copied before resolving. A callback that adds again puts its deferred
			// into the cleared list for the next timer run, not into the list being looped over.
			var pending = new List<Deferred>(PendingDeferreds);
			PendingDeferreds.Clear();
			foreach (var pendingDeferred in pending)
				pendingDeferred.Resolve();
		}

		private void RefreshPositions()
		{
			int count = 0;

			foreach (var pair in Items)
			{
				var item = pair.Value;
				// Slot n sits at y = -120n, giving 0, -120, -240.
				var targetY = (ItemHeight + Spacing) * count;

				var targetPosition = new Vector3(0, -targetY);

				item.TweenToPosition(targetPosition, AppearTime);

				count++;
			}
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}
	}
}
