namespace Mars.UnitBehaviour
{
    using System;
    using Mars.Mission;
    using Mars.Weapons;
    using Evtebex.Utils;
    using UnityEngine;

    [Obsolete]
    public class HumanGroupMemberBehaviour : HumanUnitBehaviour
    {
        private IUnitGroup UnitGroup;

        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();
            // The group is looked up once, on this game object or a parent.
            UnitGroup = gameObject.GetComponentAs<IUnitGroup>();
        }

        #endregion

        public override void AggressiveMove(Vector3 position)
        {
            base.AggressiveMove(position);
        }
    }
}
