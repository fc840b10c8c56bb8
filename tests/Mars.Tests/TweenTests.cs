/*
 * Checks that GameCamera.AnimatedMoveTo reaches its target and resolves its promise while
 * Time.timeScale is 0. A rig with a child camera is built by hand, because the game camera is
 * found through CompositionRoot.
 */
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class TweenTests
	{
		public TweenTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void GameCameraMovesToItsTargetEvenWhileTheGameIsPaused()
		{
			var rig = new GameObject("GameCamera");
			rig.AddComponent<GameCamera>();
			var lens = new GameObject("MainCamera");
			lens.transform.SetParent(rig.transform, false);
			// The lens sits 30 up and 20 behind the rig, looking at it.
			lens.transform.localPosition = new Vector3(0, 30, -20);
			lens.transform.LookAt(rig.transform);
			lens.AddComponent<Camera>();
			var gameCamera = CompositionRoot.GetGameCamera();
			Frames.Run(1);
			var arrived = false;
			// With timeScale at 0 scaled game time stops, yet the one-second move must still
			// finish within 1.1 s.
			Time.timeScale = 0;

			gameCamera.AnimatedMoveTo(new Vector3(30, 5, 40), 1f).Done(() => arrived = true);
			Frames.RunSeconds(0.5f);
			var halfway = gameCamera.transform.position;
			Frames.RunSeconds(0.6f);

			// At 0.5 s of a move from x 0 to x 30, x must lie between 5 and 25, which allows for
			// easing without requiring a linear path.
			Assert.InRange(halfway.x, 5f, 25f);
			Assert.True(arrived);
			Assert.Equal(30f, gameCamera.transform.position.x, 3);
			Assert.Equal(40f, gameCamera.transform.position.z, 3);
		}
	}
}
