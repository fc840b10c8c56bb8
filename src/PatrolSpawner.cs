/*
 * Spawner with no behaviour of its own beyond EndlessSpawner.
 */
using UnityEngine;

namespace Mars
{
	public class PatrolSpawner: EndlessSpawner 
	{
	}
}
