/*
 * Draws a red wire sphere at the object's position, with the radius taken from its AttackRadius
 * property, only while DrawAllways is set.
 */
using Mars.GameProperties;
using UnityEngine;

namespace Mars
{
    public class GizmosAttackRadius : MonoBehaviour
    {
        public bool DrawAllways;

        private AttackRadius Radius;
        
        private void OnDrawGizmos()
        {
            if (!DrawAllways)
                return;
            Radius = UnitProperties.Get<AttackRadius>(this);
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position,Radius);
        }
    }
}
