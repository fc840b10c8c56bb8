/*
 * Kicks the object RecoilLength toward negative Z from its starting local position on each shot
 * and eases it back. Two reusable position tweens do the work: the kick runs for 30% of
 * RecoilTime, and its completion starts the return for the other 70%. Both tweens are stopped and
 * released on destroy.
 */
using UnityEngine;
using DaikonForge.Tween;
using Mars.GameProperties;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class ShotRecoil : MonoBehaviour {
		public float RecoilLength = 1f;

		private float RecoilTime = 1f;

		private Vector3 DefaultPosition;

		private IWeaponObsolete Weapon;

		private Tween<Vector3> TweenShot, TweenRecoil;

		private Vector3 EndPosition;

		private void Awake() {
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();

			TweenShot = transform.TweenPosition();
			TweenRecoil = transform.TweenPosition();

			DefaultPosition = transform.localPosition;
			EndPosition = DefaultPosition - Vector3.forward * RecoilLength;

			var attackFrequency = UnitProperties.Get<AttackFrequency>(this);
			// Faster attacks recoil faster: frequency 4 gives 0.5 s (0.15 s back, 0.35 s return),
			// and any frequency of 2 or below is capped at 1 s.
			RecoilTime = 2f / attackFrequency;
			if (RecoilTime > 1f) {
				RecoilTime = 1f;
			}

			Weapon.HasFired += OnShot;
		}

		private void OnDestroy() {
			Weapon.HasFired -= OnShot;
			TweenShot.Stop();
			TweenRecoil.Stop();

			TweenShot.Release();
			TweenRecoil.Release();
		}

		void OnShot() {
			TweenShot.SetEndValue(EndPosition);
			TweenShot.SetDuration(0.3f * RecoilTime);
			TweenShot.SetEasing(TweenEasingFunctions.EaseInExpo);
			TweenShot.OnCompleted(tween => {
				Recoil();
			});
			TweenShot.Play();
		}

		void Recoil() {
			TweenRecoil.SetStartValue(transform.localPosition);
			TweenRecoil.SetEndValue(DefaultPosition);
			TweenRecoil.SetDuration(0.7f * RecoilTime);
			TweenRecoil.Play();
		}
			

	}
}
