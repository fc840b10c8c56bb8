/*
 * Plays a tank's engine hum and gun shot through two audio prefab instances created in Awake and
 * parented to the unit. Awake also registers the component with UnitComponents. Idle and Run tween
 * the hum's pitch, and the volume is recomputed as default volume times pitch times the SFX
 * volume, so the engine gets quieter as it slows. Both tweens are stored in IdleTween and start
 * from the current pitch, so a new call continues from wherever the previous tween left the sound.
 */
using UnityEngine;

using Evtebex.Async;
using DaikonForge.Tween;

namespace Mars
{
	public class TankSound : MonoBehaviour, IUnitSound
	{
		IAudioSource IdleAudio;
		IAudioSource ShotAudio;
		AudioManager AudioManager;
		Evtebex.Utils.IResourceManager ResourceManager;


		void Awake()
		{
			UnitComponents.Set(this);
			AudioManager = CompositionRoot.GetAudioManager();
			ResourceManager = CompositionRoot.GetResourceManager ();
		
				IdleAudio = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.HumanTankIdle);
				IdleAudio.SetParent(transform);
			
				ShotAudio = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.HumanTankShot);
                ShotAudio.SetParent(transform);
		}
		

		Tween<float> IdleTween;
		/// <summary>
		/// Pitch used for the idle hum. It also acts as the volume factor, so idle plays at half
		/// the default volume.
		/// </summary>
		const float IdlePitch = 0.5f;

		public void Shot ()
		{
				ShotAudio.Play ();
		}

		public void Die()
		{
		}

		public void Stop()
		{
			IdleAudio.Stop();
			ShotAudio.Stop();
		}

		public void Idle ()
		{

			// Only a silent hum is restarted at idle pitch and volume. A hum that is already
			// playing keeps its current pitch as the tween's starting value.
			if(!IdleAudio.IsPlaying)
			{
				IdleAudio.Pitch = IdlePitch;
				IdleAudio.Volume = IdleAudio.DefaultVolume * IdlePitch * AudioManager.SFXVolume;
				IdleAudio.Play ();
			}
			IdleTween = new Tween<float> ()
				.SetDuration (0.5f)
				.SetStartValue (IdleAudio.Pitch)
				.SetEndValue (IdlePitch)
				.OnExecute ((float value) => {
				IdleAudio.Pitch = value;
				IdleAudio.Volume = IdleAudio.DefaultVolume * value * AudioManager.SFXVolume;
				});
			IdleTween.Play ();
		}
		
		public void Run ()
		{
			// Ramps the hum up to normal pitch over 0.3 s. For example, starting from 0.5 the
			// volume rises from half to the full default volume, scaled by the SFX volume.
			IdleTween = new Tween<float> ()
				.SetDuration (0.3f)
				.SetStartValue (IdleAudio.Pitch)
				.SetEndValue (1.0f)
				.OnExecute ((float value) => {
				IdleAudio.Pitch = value;
				IdleAudio.Volume = IdleAudio.DefaultVolume * value * AudioManager.SFXVolume;
				});
			IdleTween.Play ();
		}

		public void Pause()
		{
			IdleAudio.Pause();
			ShotAudio.Pause();
		}
		
		public void Resume()
		{
			IdleAudio.Resume();
			ShotAudio.Resume();
		}

		public void StartAttack ()
		{
		}

		public void StopAttack ()
		{
		}
	}
}
