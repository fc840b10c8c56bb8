/*
 * Horizontal list of mission items whose scroll position maps item i to normalized position
 * i/(n-1). Drag end, mouse wheel and item clicks all resolve to a mission and go through
 * HorizontalMissionSelectorView.SelectMission. That call comes back into SelectMission here to
 * highlight the item and tween it to the centre. Items keep the order in which they were added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Evtebex.Utils;
using DaikonForge.Tween;
using Action = System.Action;

namespace Mars.UI
{
	public class MissionScrollRect : MonoBehaviour, IDragHandler, IEndDragHandler
	{
		private List<MissionScrollItem> Items = new List<MissionScrollItem>();

		private const float ContentLagSpeed = 0.2f;

		private IResourceManager 			ResourceManager;
		private HorizontalMissionSelectorView MissionSelectorView;
		private ScrollRect 					ScrollRect;
		private Tween<float>			  	ContentTween  = new Tween<float>();
		private float 						DragWay;
		
		private IExecuteManager				ExecutionManager;
		private AudioManager				AudioManager;

		void Awake()
		{	
			AudioManager = CompositionRoot.GetAudioManager();
			
			ResourceManager = CompositionRoot.GetResourceManager();
			ExecutionManager = CompositionRoot.GetExecuteManager();

			MissionSelectorView = GetComponentInParent<HorizontalMissionSelectorView>();
			ScrollRect = GetComponent<ScrollRect>();

			// Deferred through RunOnLastAwake; LateAwake gives the parent view its ScrollRect
			// reference.
			ExecutionManager.RunOnLastAwake(LateAwake);
			
		}

		private void LateAwake()
		{
			MissionSelectorView.ScrollRect = this;
		}
		
		void Start()
		{
			ScrollRect.horizontalNormalizedPosition = 0;
		}

		private void Update()
		{
			var scroll = Input.GetAxis("Mouse ScrollWheel");
			if (scroll != 0.0f)
			{
				// Only the wheel direction counts, so each nonzero reading moves one item.
				var sign = (int)Mathf.Sign(scroll);
				OnScroll(sign);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Keeps only the latest frame's horizontal delta; its sign decides the snap bias in
			// PositionToItem.
			DragWay = eventData.delta.x;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			var item = PositionToItem(ScrollRect.horizontalNormalizedPosition);
			MissionSelectorView.SelectMission(item.Mission);
		}

		public void OnScroll(int way)
		{
			// With 5 items, step is 0.25. Position 0.3 gives (0.3+0.125)/0.25 = 1.7, truncated to
			// index 1, so the wheel moves from the nearest item.
			float step = 1f / (Items.Count - 1);
			
			int index = (int)((ScrollRect.horizontalNormalizedPosition + step*0.5f) / step);
			index += way;
			// Clamping keeps the wheel from moving past either end.
			index = Mathf.Clamp(index, 0, Items.Count - 1);

			MissionSelectorView.SelectMission(Items[index].Mission);
		}

		public void OnItemClick(MissionScrollItem item)
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			
			MissionSelectorView.SelectMission(item.Mission);
		}

		public void AddItem(string name, Missions mission)
		{
			var item = ResourceManager.CreatePrefabInstance<Widgets, MissionScrollItem>(Widgets.MissionScrollItem);
			item.transform.SetParent(ScrollRect.content, false);
			item.Initialize(name, mission, OnItemClick);
			Items.Add(item);
		}
		
		public void AddItemAnimated(string name, Missions mission)
		{
			var item = ResourceManager.CreatePrefabInstance<Widgets, MissionScrollItem>(Widgets.MissionScrollItem);
			item.transform.SetParent(ScrollRect.content, false);
			item.Initialize(name, mission, OnItemClick);
			item.AnimateAppear();
			Items.Add(item);
		}
		
		public void SelectMission(Missions mission)
		{
			foreach(var item in Items)
				if (item.Mission == mission)
				{
					HighlightItem(item);
					TweenItemToCenter(item);
					break;
				}
		}
				
		private void TweenItemToCenter(MissionScrollItem item)
		{
			// The target is the item's index times step; for example, index 3 of 5 lands at 0.75.
			// EaseOutBack overshoots slightly before settling.
			float step = 1f / (Items.Count - 1);
			var position = Items.IndexOf(item) * step;

			ContentTween = new Tween<float>();
			ContentTween
			.SetStartValue(ScrollRect.horizontalNormalizedPosition)
			.SetEndValue(position)
			.SetDuration(0.3f)
			.SetEasing(TweenEasingFunctions.EaseOutBack)
			.OnExecute(value => ScrollRect.horizontalNormalizedPosition = value)
			;
			ContentTween.Play();
		}

		private void HighlightItem(MissionScrollItem item)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				var isHighlight = Items[i] == item;
				Items[i].SetHighlighted(isHighlight);
			}
		}

		private MissionScrollItem PositionToItem(float position)
		{
			float step = 1f / (Items.Count - 1);
			
			int index = (int)((ScrollRect.horizontalNormalizedPosition + step*0.5f) / step);

			// Z is how far the list sits past the nearest item. After a leftward drag (DragWay <
			// 0), an offset over 30% of a step snaps forward. For example, with 5 items at
			// position 0.33, index is 1 and Z is 0.08 > 0.075, so index becomes 2. The mirror rule
			// snaps back after a rightward drag.
			var Z = position - index*step;
			if(DragWay < 0 && Z > step*0.3f)
			{
				index++;
			}
			if(DragWay > 0 && Z < -step*0.3f)
			{
				index--;
			}

			index = Mathf.Clamp(index, 0, Items.Count - 1);
			
			var item = Items[index];
			return item;
		}
	}
}
