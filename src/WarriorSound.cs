/*
 * Plays a unit's shot sound. Awake registers the component through UnitComponents and creates the
 * shot audio source from a prefab, parented to the unit so it follows it. Shot, Stop, Pause and
 * Resume forward to that source, and the remaining IUnitSound calls do nothing.
 */
using UnityEngine;

namespace Mars
{
    public class WarriorSound : MonoBehaviour, IUnitSound
    {
        private IAudioSource AudioSource;

        private AudioManager AudioManager;
        private Evtebex.Utils.IResourceManager ResourceManager;

        private void Awake()
        {
            UnitComponents.Set(this);

            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();

            AudioSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.AlienWarriorShot);
            AudioSource.SetParent(transform);
        }

        public void Shot()
        {
            AudioSource.Play();
        }

        public void Die()
        {
        }

        public void Stop()
        {
            AudioSource.Stop();
        }

        public void Idle()
        {
        }

        public void Run()
        {

        }

        public void Pause()
        {
            AudioSource.Pause();
        }

        public void Resume()
        {
            AudioSource.Resume();
        }

        public void StartAttack()
        {
        }

        public void StopAttack()
        {
        }
    }
}
