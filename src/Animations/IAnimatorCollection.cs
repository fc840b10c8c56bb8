/*
 * Declares a collection that takes animators one at a time through AddAnimator.
 */
namespace Mars.Animations
{
	public interface IAnimatorCollection
	{
		void AddAnimator(IAnimator animator);
	}
}
