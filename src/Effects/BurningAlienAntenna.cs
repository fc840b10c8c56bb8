/*
 * Adds an explosion sound to the inherited building burn effect. The audio manager and sound are
 * only assigned in InitSound, so Play and OnShutdown need it to have run first; OnShutdown
 * unregisters the sound that Play registered.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;
    using UnityEngine.UI;

    public class BurningAlienAntenna : BuildingBurnEffect
    {
        private IAudioSource ExplosionSound;
        private AudioManager AudioManager;
        private IResourceManager ResourceManager;

        public override void Play()
        {
            // Set before base.Play, so anything that call reads from HideDelay already holds 3
            // seconds.
            this.HideDelay = 3f;
            base.Play();
            this.AudioManager.RegisterSound(this.ExplosionSound);
            this.ExplosionSound.Play();
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();
            this.AudioManager.UnregisterSound(this.ExplosionSound);
        }

        protected override void InitSound()
        {
            this.AudioManager = CompositionRoot.GetAudioManager();
            this.ResourceManager = CompositionRoot.GetResourceManager();

            GameObject go = this.ResourceManager.CreatePrefabInstance(Sounds.BigExplosion01);
            go.transform.SetParent(this.transform, false);
            this.ExplosionSound = go.GetComponentAs<IAudioSource>();
            // Scales the prefab's own level by the global effects setting: a default of 0.8 with
            // SFXVolume 0.5 gives 0.4.
            this.ExplosionSound.Volume = this.ExplosionSound.DefaultVolume * this.AudioManager.SFXVolume;
        }
    }
}
