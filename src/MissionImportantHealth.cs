/*
 * Health subclass marked obsolete whose Start, Update and Die overrides only call the base
 * versions.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    [System.Obsolete]
	public class MissionImportantHealth : Health
	{
		private ResurrectPoint ResurrectPoint;
		private UpdateTimer ResurrectTimer;

        protected override void Start()
		{
			base.Start ();
		}

		protected override void Update()
		{
			base.Update ();
		}


		public override void Die()
		{
			base.Die();
		}
	}
}
