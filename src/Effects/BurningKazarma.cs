/*
 * Adds an explosion sound to the inherited building burn effect. InitSound is the only place the
 * audio manager and sound are set, so Play and OnShutdown depend on it; OnShutdown unregisters the
 * sound Play registered.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;
    using UnityEngine.UI;

    public class BurningKazarma : BuildingBurnEffect
    {
        private IAudioSource ExplosionSound;
        private AudioManager AudioManager;
        private IResourceManager ResourceManager;

        public override void Play()
        {
            // Set before base.Play, so that call sees 3 seconds.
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
            // Prefab default volume times the SFX setting, for example 0.5 with SFXVolume 0.8
            // gives 0.4.
            this.ExplosionSound.Volume = this.ExplosionSound.DefaultVolume * this.AudioManager.SFXVolume;
        }
    }
}
