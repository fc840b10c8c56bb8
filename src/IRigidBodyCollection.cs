/*
 * Declares a collection that takes Unity Rigidbody instances one at a time.
 */
using UnityEngine;

namespace Mars
{
	public interface IRigidBodyCollection
	{
		void Add(Rigidbody body);
	}
}
