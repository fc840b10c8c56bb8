/*
 * Keeps a Slider on this object in step with the vertical scroll position of the enclosing
 * ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedSizeScrollbar : MonoBehaviour
{
	ScrollRect ScrollRect;
	Slider Slider;


	void Awake() {
		Slider = GetComponent<Slider>();
		ScrollRect = GetComponentInParent<ScrollRect>();
		ScrollRect.onValueChanged.AddListener(ChangePosition);
	}

	
	void ChangePosition(Vector2 position) {
		Slider.value = position.y;
	}
}
