/*
 * Automated builder that runs every 20 seconds. It picks a random turret placeholder that is not
 * already building and starts one of three alien turret types on it, each with equal odds.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class DesertKnightAI : MonoBehaviour
    {
        private const float BuildTime = 20;

        private IUnitRepository UnitRepository;
        private UpdateTimer BuildTimer;


        public DesertKnightAI() { }


        private void Awake()
        {
            UnitRepository = CompositionRoot.GetUnitRepository();
            BuildTimer = new UpdateTimer(gameObject);
            // SetRegular repeats Build on this fixed period through a timer created on this game
            // object.
            BuildTimer.SetRegular(BuildTime, Build);
        }

        private void Build()
        {
            var available = UnitRepository.FindAll(new UnitTypeList { Units.TurretPlaceholder });
            // Walks backwards so that RemoveAt doesn't shift entries that have not been checked
            // yet.
            for (int i = available.Count - 1; i >= 0; i--)
            {
                var item = (ContextMenu.Placeholder)available[i];
                if (item.BuildInProgress)
                    available.RemoveAt(i);
            }

            if (available.Count == 0)
                return;

            var unit = available[UnityEngine.Random.Range(0, available.Count)];
            ContextMenu.Placeholder placeholder = (ContextMenu.Placeholder)unit;
            // Range(0, 3) yields 0, 1 or 2: 0 keeps the ground turret, 1 picks the air turret and
            // 2 picks the anti-unit gun.
            int rnd = Random.Range(0, 3);
            Units buildUnit = Units.AlienTurret;
            if (rnd == 1)
            {
                buildUnit = Units.AlienAirTurret;
            }

            if (rnd == 2)
            {
                buildUnit = Units.AlienGunAntiunit;
            }

            // Once built, the turret is set to restore placeholders for both the player and enemy
            // fractions, combined as flags.
            placeholder.Build(buildUnit).Done(go =>
                {
                    UnitBehaviour.TurretBehaviour b = go.GetComponent<UnitBehaviour.TurretBehaviour>();
                    b.RestorePlaceholdersFor = Fractions.Player | Fractions.Enemy;
                });
        }
    }
}
