/*
 * Runs RotateObject for 60 frames of 1/60 s. At 90 degrees a second that is a quarter turn about
 * y, which takes the spinner's forward from +z to +x, while its world position stays (10, 0, 1)
 * under the parent.
 */
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class EngineTests
	{
		public EngineTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void RotateObjectSpinsItsChildAroundTheParentsAxisOverFrames()
		{
			var parent = new GameObject("Planet");
			parent.transform.position = new Vector3(10, 0, 0);
			var spinner = new GameObject("Spinner");
			spinner.transform.SetParent(parent.transform, false);
			spinner.transform.localPosition = new Vector3(0, 0, 1);
			var rotate = spinner.AddComponent<RotateObject>();
			rotate.RotateSpeed = 90;

			Frames.Run(60, 1f / 60f);

			Assert.Equal(90f, spinner.transform.localEulerAngles.y, 1);
			Assert.True(Vector3.Distance(spinner.transform.forward, Vector3.right) < 0.01f);
			Assert.True(Vector3.Distance(spinner.transform.position, new Vector3(10, 0, 1)) < 0.001f);
		}
	}
}
