using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// Sits beside the collider of a unit's health bar. A ray that hits it first names the unit
    /// whose health the cursor is over, and the dispatcher looks behind it for the unit's body.
    /// </summary>
    public class InputHealthCollider : MonoBehaviour
    {
        public IUnit Unit { get; private set; }

        private void Awake()
        {
            Unit = GetComponentInParent<IUnit>();
        }
    }
}
