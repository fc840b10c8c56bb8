/*
 * Registers the renderer's shared material with a singleton offset animator in Awake and swaps in
 * the material it returns. On destroy it removes the animation with that material, the current
 * Speed and this object.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars
{
	public class AnimationSharedMaterialOffset : MonoBehaviour
	{
		AnimatorMaterialOffset Animator;
		Material Material;

		public Vector2 Speed;

		void Awake()
		{
			Renderer rendererComponent = GetComponent<Renderer>();
			Animator = Singletone<AnimatorMaterialOffset>.GetInstance();
			Material = Animator.AddAnimation(rendererComponent.sharedMaterial, Speed, gameObject);
			rendererComponent.sharedMaterial = Material;
		}

		void OnDestroy()
		{
			Animator.RemoveAnimation(Material, Speed, gameObject);
		}
	}
}
