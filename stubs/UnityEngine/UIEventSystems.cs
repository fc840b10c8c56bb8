// Stand-in for the Unity engine (UnityEngine.EventSystems): the UI event system's types; no pointer is tracked here.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem currentSystem;

		// Stand-in: whether the pointer is over a UI object; a test or the host sets it (false by default).
		public static bool PointerOverGameObject { get; set; }

		// Stand-in: there is always one, even without a scene object holding it.
		public static EventSystem current
		{
			get
			{
				if ((object)currentSystem == null)
				{
					currentSystem = new EventSystem();
				}
				return currentSystem;
			}
			set { currentSystem = value; }
		}

		public bool IsPointerOverGameObject()
		{
			return PointerOverGameObject;
		}
	}
}
