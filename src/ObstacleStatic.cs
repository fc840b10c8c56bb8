/*
 * Makes the object an Apex obstacle in three layers, one per unit size, each a DynamicObstacle
 * with its own exception mask and sensitivity. Awake creates and configures all three, so
 * EnableObstacles and DisableObstacles work only after it and always switch the three together.
 */
using Apex.WorldGeometry;
using UnityEngine;

namespace Mars
{
	public class ObstacleStatic: MonoBehaviour 
	{
		private const int SMALL_MASK = 1;
		private const int MEDIUM_MASK = 2;
		private const int BIG_MASK = 4;
				
		private const float SMALL_SENS = 0;
		private const float MEDIUM_SENS = 1;
		private const float BIG_SENS = 2;
		
		private DynamicObstacle ObstacleSmall;
		private DynamicObstacle ObstacleMedium;
		private DynamicObstacle ObstacleBig;
		
		public void EnableObstacles()
		{	
			ObstacleSmall.enabled = true;
			ObstacleMedium.enabled = true;
			ObstacleBig.enabled = true;
		}
		
		public void DisableObstacles()
		{	
			ObstacleSmall.enabled = false;
			ObstacleMedium.enabled = false;
			ObstacleBig.enabled = false;	
		}

		private void Awake()
		{
			ObstacleSmall = gameObject.AddComponent<DynamicObstacle>();
			// The masks nest: small excepts no attribute, medium excepts flag 1, and big excepts
			// flags 1 and 2 (mask 3). Sensitivity rises with them: 0, 1, 2.
			ObstacleSmall.exceptionsMask = (Apex.Common.AttributeMask)0;
			ObstacleSmall.customSensitivity = SMALL_SENS;
			// Each obstacle updates only on request and is fully configured before InitExtention
			// is called on it.
			ObstacleSmall.updateMode = DynamicObstacleBase.UpdateMode.OnRequest;
			ObstacleSmall.boundingMode = DynamicObstacle.Bounding.Adaptive;
			ObstacleSmall.InitExtention();
			
			ObstacleMedium = gameObject.AddComponent<DynamicObstacle>();
			ObstacleMedium.exceptionsMask = (Apex.Common.AttributeMask)SMALL_MASK;
			ObstacleMedium.customSensitivity = MEDIUM_SENS;
			ObstacleMedium.updateMode = DynamicObstacleBase.UpdateMode.OnRequest;
			ObstacleMedium.boundingMode = DynamicObstacle.Bounding.Adaptive;		
			ObstacleMedium.InitExtention();
			
			ObstacleBig = gameObject.AddComponent<DynamicObstacle>();
			ObstacleBig.exceptionsMask = (Apex.Common.AttributeMask)(SMALL_MASK | MEDIUM_MASK);
			ObstacleBig.customSensitivity = BIG_SENS;
			ObstacleBig.updateMode = DynamicObstacleBase.UpdateMode.OnRequest;
			ObstacleBig.boundingMode = DynamicObstacle.Bounding.Adaptive;		
			ObstacleBig.InitExtention();
		}
	}
}
