using System.Collections.Generic;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// Spreads its items' Execute calls over frames: each frame runs the next share of the list,
	/// so every item runs once every FramesPerCycle frames.
	/// </summary>
	public class FrameLoadBalancer : MonoBehaviour, ILoadBalancer {
		public int FramesPerCycle = 5;

		private readonly LinkedList<ILoadBalanced> Items = new LinkedList<ILoadBalanced>();
		private LinkedListNode<ILoadBalanced> Next;

		public LinkedListNode<ILoadBalanced> Add(ILoadBalanced item) {
			return Items.AddLast(item);
		}

		public void Remove(LinkedListNode<ILoadBalanced> node) {
			if (node == Next) {
				Next = node.Next;
			}
			Items.Remove(node);
		}

		private void Update() {
			var count = (Items.Count + FramesPerCycle - 1) / FramesPerCycle;

			for (int i = 0; i < count && Items.Count > 0; i++) {
				if (Next == null) {
					Next = Items.First;
				}
				// Next moves on before the call, so the item may remove itself or others.
				var node = Next;
				Next = node.Next;
				node.Value.Execute();
			}
		}
	}
}
