/*
 * A Unity component is routed to the behaviour found on its GameObject through GetComponentAs. It
 * is tested against each component interface in a fixed order and passed to the matching setter on
 * IBehaviourComponents. Which setter runs can add side effects: for example, TurretBehaviour
 * subscribes to the weapon's HasFired event and collects watchers and animators into composites.
 */
using System;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using Mars.Weapons;
using Mars.Animations;
using UnityEngine;

namespace Mars
{
    public static class UnitComponents
    {
        /// <summary>
        /// Binds a component to the behaviour on its GameObject or a parent. A component implementing
        /// several interfaces fills every matching slot. Throws if it implements none.
        /// </summary>
        public static void Set(Component caller)
        {
            var hasComponent = false;
            // The behaviour is looked up once and shared by every setter call below.
            var behavior = caller.gameObject.GetComponentAs<IBehaviourComponents>();

            // The checks are separate ifs, not else-ifs, so the order here is the order in which
            // setters fire for one multi-role component.
            if (caller is IMover) {
                behavior.SetMover(caller as IMover);
                hasComponent = true;
            }

            if (caller is IWatcher) {
                behavior.SetWatcher(caller as IWatcher);
                hasComponent = true;
            }

            if (caller is IScanner) {
                behavior.SetRadar(caller as IScanner);
                hasComponent = true;
            }

            if (caller is IHealth) {
                behavior.SetHealth(caller as IHealth);
                hasComponent = true;
            }

            if (caller is IMarker) {
                behavior.SetMarker(caller as IMarker);
                hasComponent = true;
            }

            if (caller is IWeapon) {
                behavior.SetAttacker(caller as IWeapon);
                hasComponent = true;
            }

            if (caller is IAnimator) {
                behavior.SetAnimator(caller as IAnimator);
                hasComponent = true;
            }

            if (caller is IAimPoint) {
                behavior.SetAimPoint(caller as IAimPoint);
                hasComponent = true;
            }

            if (caller is IUnitSound) {
                behavior.SetSound(caller as IUnitSound);
                hasComponent = true;
            }

            if (caller is IAppearance) {
                behavior.SetAppearance(caller as IAppearance);
                hasComponent = true;
            }

            // This is reached only when the component matched no interface at all.
            if (!hasComponent)
                throw new Exception("Can't bind behaviour component");
        }
    }
}
