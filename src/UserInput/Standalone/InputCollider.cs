using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// Sits beside a collider in a unit's prefab, on the BodyPlayer, BodyEnemy or Clickable layer,
    /// and tells the dispatcher which unit, and which clickable object if any, a ray has hit. Both
    /// are looked up on this object and its parents.
    /// </summary>
    public class InputCollider : MonoBehaviour
    {
        public IUnit Unit { get; private set; }
        public IClickable Clickable { get; private set; }

        private void Awake()
        {
            Unit = GetComponentInParent<IUnit>();
            Clickable = GetComponentInParent<IClickable>();
        }
    }
}
