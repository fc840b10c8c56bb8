/*
 * Rotates a part each frame toward the heading chosen by its facing-orientation providers. Start
 * looks up one provider on the object or its parents. Update picks the non-null request with the
 * highest priority, sends 0 for the IgnoreAxis component of its direction, and passes the result
 * to the turner. TurnerDefault applies the rotation, limited by turn speed, and draws debug lines
 * for the wanted and actual headings.
 */
using System.Collections.Generic;

using UnityEngine;

using Apex;
using Apex.Steering;
using Apex.WorldGeometry;
using Evtebex.Utils;

namespace Mars
{ 
	public class TurnablePartComponent : MonoBehaviour
	{ 
		public Axis IgnoreAxis = Axis.Y;
		
		private List<IProvideFacingOrientation> Providers = new List<IProvideFacingOrientation>();
		protected ITurnUnits Turner;

		void Awake()
		{
			this.WarnIfMultipleInstances();

			Turner = new TurnerDefault(transform); 
		}
		
		void Start()
		{ 
			// Only one provider (on this GameObject or a parent) is ever added, so the list holds at most
			// one.
			var provider = gameObject.GetComponentAs<IProvideFacingOrientation>();

			if (provider == null)
			{
				return;
			}

			Providers.AddUnique(provider);
		}
		
		void Update()
		{
			FacingOrientation facingOrientation = null;
			// Starting at 0 means a request wins only with a priority above 0. A request with
			// priority 0 or less is never applied.
			int priority = 0;

			var numProviders = Providers.Count;
			for (int i = 0; i < numProviders; i++)
			{
				var p = Providers[i].GetOrientation();
				if (p != null && (p.priority > priority))
				{
					priority = p.priority;
					facingOrientation = p;
				}
			}

			// A zero direction cannot produce a look rotation, so the part keeps its current
			// rotation.
			if (facingOrientation == null || facingOrientation.orientation == Vector3.zero)
			{
				return;
			}

			var heading = facingOrientation.orientation.AdjustAxis(0f, IgnoreAxis);
			Turner.Turn(heading, facingOrientation.turnSpeed);
		}
	}

	public class TurnerDefault : ITurnUnits
	{
		Transform Transform;

		public TurnerDefault (Transform transform)
		{
			Transform = transform;
		}

		public void Turn (Vector3 desiredHeading, float desiredTurnSpeed)
		{ 
			var rotation = Quaternion.LookRotation(desiredHeading, Vector3.up);
			
			// desiredTurnSpeed is taken as radians per second and converted to degrees per frame;
			// for example, 2 at 0.02 s turns about 2.29 degrees. A speed of 0 or less snaps the
			// part straight to the heading.
			if (desiredTurnSpeed > 0f)
			{ 
				rotation = Quaternion.RotateTowards(Transform.rotation, rotation, Time.deltaTime * desiredTurnSpeed * Mathf.Rad2Deg);
			}
			Transform.rotation = rotation;
			
			Debug.DrawLine (Transform.position, Transform.position + desiredHeading.normalized * 4f, Color.green);
			Debug.DrawLine (Transform.position, Transform.position + Transform.forward * 3f, Color.red);
		}
	}
}
