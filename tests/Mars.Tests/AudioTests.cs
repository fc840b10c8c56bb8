/*
 * Tests the audio manager from CompositionRoot against engine AudioSource components. A wrapper
 * source scales the volume its AudioSource started with by the manager's channel volume, and only
 * while its object is active. Shutdown stops every playing source and sets its volume to zero. A
 * pooled one-shot is handed back after a frame. The last test shows that a muted manager lets a
 * tank's shot play at volume zero and starts no explosion.
 */
using Mars;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class AudioTests
	{
		public AudioTests()
		{
			// xUnit builds a new instance for every test, so the frame state is reset before each
			// one.
			Frames.Reset();
		}

		/// <summary>
		/// The AudioSource gets its volume before the wrapper T is added, and the asserts take this
		/// value as the base that the channel volume multiplies.
		/// </summary>
		private static T MakeSource<T>(float defaultVolume) where T : BaseAudioSource
		{
			var go = new GameObject(typeof(T).Name);
			go.AddComponent<AudioSource>().volume = defaultVolume;
			return go.AddComponent<T>();
		}

		private static AudioSource Engine(Component source)
		{
			return source.GetComponent<AudioSource>();
		}

		[Fact]
		public void SourcesOfBothChannelsFollowTheVolumesAndShutdown()
		{
			var audio = CompositionRoot.GetAudioManager();
			var sfx = MakeSource<SFXAudioSource>(0.8f);
			var music = MakeSource<MusicAudioSource>(0.5f);
			// A music source only takes its volume when enabled; it is registered by hand.
			audio.RegisterSound(music);
			sfx.Play();
			music.Play();

			audio.SFXVolume = 0.5f;
			audio.MusicVolume = 0.2f;
			// 0.8 × 0.5 = 0.4 for the SFX source, and 0.5 × 0.2 = 0.1 for the music source.
			Assert.Equal(0.4f, Engine(sfx).volume, 3);
			Assert.Equal(0.1f, Engine(music).volume, 3);
			// The game settings read the volumes the manager keeps.
			Assert.Equal(0.2f, new GameSettings(null).MusicVolume, 3);

			audio.PlayOneShot(Sounds.ClickButton);
			var click = Object.FindObjectOfType<UIAudioSource>();
			Assert.True(Engine(click).isPlaying);
			Assert.Equal(0.5f, Engine(click).volume, 3);

			audio.Shutdown();
			Assert.Equal(Status.Disabled, audio.Status);
			foreach (var source in new Component[] { sfx, music, click })
			{
				Assert.False(Engine(source).isPlaying);
				Assert.Equal(0f, Engine(source).volume);
			}
			// The stopped one-shot goes back to the pool.
			Frames.Run(1);
			Assert.False(click.gameObject.activeSelf);
		}

		[Fact]
		public void OnlyEnabledSourcesFollowTheVolume()
		{
			var audio = CompositionRoot.GetAudioManager();
			var sfx = MakeSource<SFXAudioSource>(0.8f);

			sfx.gameObject.SetActive(false);
			audio.SFXVolume = 0.5f;
			// Inactive while the SFX volume changes, the source keeps its own 0.8.
			Assert.Equal(0.8f, Engine(sfx).volume, 3);

			sfx.gameObject.SetActive(true);
			audio.SFXVolume = 0.25f;
			// Active again, the source follows the next change: 0.8 × 0.25 = 0.2.
			Assert.Equal(0.2f, Engine(sfx).volume, 3);
		}

		private static Tank MakeTank()
		{
			return UnitPrefabs.Spawn<Tank>(Units.Tank, Vector3.zero);
		}

		private static bool ExplosionPlays()
		{
			foreach (var source in Object.FindObjectsOfType<SFXAudioSource>())
			{
				if (source.name.StartsWith("Explosion") && source.IsPlaying)
				{
					return true;
				}
			}
			return false;
		}

		[Fact]
		public void AMutedManagerKeepsATanksShotSilent()
		{
			var audio = CompositionRoot.GetAudioManager();
			var tank = MakeTank();
			var sound = tank.GetComponent<TankSound>();
			// Index 1 is the second SFXAudioSource in the tank's hierarchy, the one the shot is
			// expected to play on.
			var shot = Engine(tank.GetComponentsInChildren<SFXAudioSource>()[1]);
			var damager = new Damager(tank, 10f);

			sound.Shot();
			damager.Damage(MakeTank(), Vector3.zero, Vector3.up);
			// 0.3 s lets the explosion from the damage start before the checks.
			Frames.RunSeconds(0.3f);
			Assert.True(shot.isPlaying);
			Assert.Equal(1f, shot.volume);
			Assert.True(ExplosionPlays());

			audio.Shutdown();
			sound.Shot();
			damager.Damage(MakeTank(), Vector3.zero, Vector3.up);
			Frames.RunSeconds(0.3f);
			Assert.True(shot.isPlaying);
			// After Shutdown the shot still plays, but at volume 0, and no explosion source plays.
			Assert.Equal(0f, shot.volume);
			Assert.False(ExplosionPlays());
		}
	}
}
