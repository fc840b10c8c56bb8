// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Steering.Components
{
	/// <summary>
	/// A walking or running unit's speeds; it walks until Run is called.
	/// </summary>
	public class HumanoidSpeedComponent : MonoBehaviour, IDefineSpeed
	{
		public float walkSpeed = 3f;
		public float runSpeed = 6f;

		private bool _running;

		public float minimumSpeed { get; set; } = 0.5f;

		public float maximumSpeed
		{
			get { return _running ? runSpeed : walkSpeed; }
		}

		public void Run()
		{
			_running = true;
		}
	}
}
