/*
 * When a building with this behaviour dies, a building placeholder is taken from the pool and
 * placed at the building's position and rotation.
 */
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class UnitFactoryBehaviour : BuildingBehaviour
    {
        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
            var placeholder = ResourceManager.GetFromPool(Units.BuildingPlaceholder);
            placeholder.transform.position = transform.position;
            placeholder.transform.rotation = transform.rotation;
        }
    }
}
