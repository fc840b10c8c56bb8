using Mars.Effects;
using UnityEngine;

namespace Mars
{
    /// <summary>
    /// Health of a hero, which heals itself while alive. One restore runs at a time: it plays the
    /// hero's health effect, which gives the health back and hides itself after RestorePeriod
    /// seconds; then the next restore may start. So a hero heals RestoreHealthSpeed points a second
    /// on average.
    /// </summary>
    public abstract class HeroHealth : Health
    {
        /// <summary>
        /// The seconds the health effect stays shown (HealthRestore hides itself after 3.5 s).
        /// </summary>
        private const float RestorePeriod = 3.5f;

        protected abstract UnitEffects HealthEffect { get; }

        private GameProperties.RestoreHealthSpeed RestoreHealthSpeed;
        private HealthRestore Restoring;

        protected override void Awake()
        {
            base.Awake();
            RestoreHealthSpeed = Unit.Properties.Get<GameProperties.RestoreHealthSpeed>();
        }

        protected override void Update()
        {
            base.Update();

            var restoring = Restoring != null && Restoring.gameObject.activeSelf;
            if (IsDead || restoring || CurrentHealth >= MaxHealth)
            {
                return;
            }

            Restoring = ResourceManager.GetFromPool<UnitEffects, HealthRestore>(HealthEffect);
            Restoring.transform.position = Transform.position;
            Restoring.RestoreAction = () => {
                if (!IsDead)
                {
                    Restore(RestoreHealthSpeed * RestorePeriod);
                }
            };
            Restoring.Play();
        }
    }
}
