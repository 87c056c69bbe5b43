/*
 * Registers each listener with InputManager on Start. It raises the shared inputListenerChanged
 * flag on start, enable, disable and destroy, and marks itself toRemove on destroy instead of
 * unregistering.
 */
using Game;
using UnityEngine;

namespace Base
{
	public class BaseInputListener : BaseMonoBehaviour
	{
		public int inputGroup;
		public bool inputEnabled = true;
		[HideInInspector]
		public bool toRemove;
		
		protected virtual void Start ()
		{
			InputManager.instance.AddInputListener(this);
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
	
		protected virtual void OnEnable()
		{
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
	
		protected virtual void OnDisable()
		{
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}

		protected virtual void OnDestroy()
		{
			toRemove = true;
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
		
		public virtual bool CanReceiveInput()
		{
			return inputEnabled && gameObject.activeInHierarchy && enabled;
		}

		public virtual bool ShouldReactToInput()
		{
			// Group 0 reacts whatever the top group is; any other group reacts only while it
			// matches InputManager.instance.topGroup. CanReceiveInput skips this group test.
			return inputEnabled && gameObject.activeInHierarchy && enabled && (inputGroup == 0 || inputGroup == InputManager.instance.topGroup);
		}
	}
}
