/*
 * Wraps a child TrailViewFinger so its trail can be started, moved and stopped, and records
 * whether it is running. On Awake it registers itself with the TutorialFingerSlide found among its
 * parents.
 */
using UnityEngine;

namespace Mars
{
	public class SelectionTrailFinger : MonoBehaviour
	{
		public bool IsStarted { get; private set; }
		TrailViewFinger TrailViewFinger;
		
		public void StartTrail(Vector3 position)
		{
			TrailViewFinger.StartIt(position);
			IsStarted = true;
		}
		
		public void StopTrail(Vector3 position)
		{
			TrailViewFinger.StoptIt(position);
			IsStarted = false;
		}
		
		public void MoveTrail(Vector3 position)
		{
			TrailViewFinger.MoveIt(position);
		}
		
		void Awake()
		{
			TrailViewFinger = GetComponentInChildren<TrailViewFinger>();
			var mediator = GetComponentInParent<TutorialFingerSlide>();
			mediator.RegisterTrailController(this);
		}
	}
}
