// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex
{
	/// <summary>
	/// A MonoBehaviour that gets one call, OnStartAndEnable, on its first Start and on every later
	/// enable, so setup that needs other components' Awake to have run sits in one place.
	/// </summary>
	public abstract class ExtendedMonoBehaviour : MonoBehaviour
	{
		private bool _hasStarted;

		protected virtual void Start()
		{
			_hasStarted = true;
			OnStartAndEnable();
		}

		protected virtual void OnEnable()
		{
			// Before Start the call is left to Start, so it runs once.
			if (_hasStarted)
			{
				OnStartAndEnable();
			}
		}

		protected virtual void OnStartAndEnable()
		{
		}
	}
}
