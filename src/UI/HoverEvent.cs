/*
 * Relays the EventSystem pointer enter and exit callbacks on this object to plain events. Empty
 * default handlers mean raising them never needs a null check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Action = System.Action;

namespace Mars.UI
{
public class HoverEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public event Action PointerEnter = () => { };
    public event Action PointerExit = () => { };

    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PointerExit();
    }
}

}
