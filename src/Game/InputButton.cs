using Base;
using UnityEngine.EventSystems;

namespace Game
{
	/// <summary>
	/// A castle's train or cast button. A press starts its castle's order and a release ends it.
	/// </summary>
	public class InputButton : BaseInputListener, IPointerDownHandler, IPointerUpHandler
	{
		public Castle castle;

		public void OnPointerDown(PointerEventData eventData)
		{
			if(ShouldReactToInput())
				castle.ButtonPressed(this, true);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			castle.ButtonPressed(this, false);
		}
	}
}
