/*
 * An IUnitSound whose every method is empty, so a unit given it can make every sound call without
 * producing any audio.
 */
using UnityEngine;
using Evtebex.Collections;

namespace Mars
{
	public class SoundMockup : IUnitSound
	{
		public void Die()
		{
		}

		public void Idle()
		{
		}

		public void Stop()
		{
		}

		public void Run()
		{
		}

		public void Pause()
		{
		}

		public void Resume()
		{
		}
		
		public void Shot()
		{
		}

		public void StartAttack()
		{
		}

		public void StopAttack()
		{
		}

		public void Play()
		{
		}
	}
}
