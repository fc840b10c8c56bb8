/*
 * Keeps a vertical column of HeroesMonitorItem widgets, one per visible unit, taken from a
 * resource pool. Items live in a SortedDictionary keyed by unit, so slots follow the Units order
 * rather than arrival order. Every add, and every completed remove, re-tweens all items to their
 * slots. Calls about a unit that has no item are ignored, except the public Remove.
 */
using System;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UI
{
	public class HeroesMonitorView : MonoBehaviour, IHeroesMonitorView
	{
		[Serializable]
		public struct HeroesMonitorItemUnitIcon
		{
			public Units Unit;
			public Sprite UnitIcon;
		}

		public HeroesMonitorItemUnitIcon[] UnitIcons;
		
		private const float Spacing = 35f;
		private const float ItemHeight = 110;
		private const float AppearTime = 0.2f;
		private const float ItemsLayoutStep = ItemHeight + Spacing;

		private SortedDictionary<Units, HeroesMonitorItem> MonitorItems = new SortedDictionary<Units, HeroesMonitorItem>();
		private IResourceManager ResourceManager;

		private void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowUnit(Units unit)
		{
			// Duplicates are ignored, so repeated ShowUnit calls keep a single item.
			if(!MonitorItems.ContainsKey(unit))
			{
				Add(unit);
			}
		}

		public void HideUnit(Units unit)
		{
			if(MonitorItems.ContainsKey(unit))
			{
				Remove(unit);
			}
		}

		public void ShowUnitDying(Units unit)
		{
			if(MonitorItems.ContainsKey(unit))
			{
				Remove(unit);
			}
		}

		public void ShowUnitDamaged(Units unit)
		{
			if(MonitorItems.ContainsKey(unit))
			{
				MonitorItems[unit].Glow();
			}
		}

		public void SetHealth(Units unit, float health)
		{
			if(MonitorItems.ContainsKey(unit))
			{
				MonitorItems[unit].SetHealth(health);
			}
		}

		public void AddClickListener(Units unit, System.Action onClick)
		{
			if(MonitorItems.ContainsKey(unit))
			{
				MonitorItems[unit].AddClickListener(onClick);
			}
		}

		private void Add(Units unit)
		{
			var widget = ResourceManager.GetFromPool<Widgets, HeroesMonitorItem>(Widgets.HeroesMonitorItem);
			widget.transform.SetParent(transform, false);
			// A new item starts in the next free slot, then RefreshPositions moves every item into
			// sorted order.
			widget.transform.localPosition = GetItemPositionByIndex(MonitorItems.Count);

			// Stays null when UnitIcons has no entry for the unit.
			Sprite unitIcon = null;
			for(int i = 0; i < UnitIcons.Length; i++)
			{
				if(UnitIcons[i].Unit == unit)
				{
					unitIcon = UnitIcons[i].UnitIcon;
					break;
				}
			}
			widget.Show(unitIcon, AppearTime);
			MonitorItems.Add(unit, widget);
			RefreshPositions();
		}

		public void Remove(Units unit)
		{
			// The indexer throws if the unit has no item, so callers check first. The entry is
			// removed at once, while disabling the widget and closing the gap wait for the
			// fade-out promise.
			var item = MonitorItems[unit];
			MonitorItems.Remove(unit);

			item
				.Hide(AppearTime)
				.Done(() => item.gameObject.SetActive(false))
				.Done(RefreshPositions);
		}

		private void RefreshPositions()
		{
			var index = 0;
			foreach(var monitorItem in MonitorItems)
			{
				var position = GetItemPositionByIndex(index);
				monitorItem.Value.TweenToPosition(position, AppearTime);
				index++;
			}
		}

		private Vector3 GetItemPositionByIndex(int index)
		{
			// Slot y is the index times 145 (110 height plus 35 spacing); for example, index 2
			// sits at 290.
			return new Vector3(0, ItemsLayoutStep*index);
		}
	}
}
