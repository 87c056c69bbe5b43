/*
 * Calls Remove on its own game object when Press runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Base;

namespace Demo {
	public class DemoButtonGridBtn : BaseGameLogic {

		private void Press() {

			gameObject.Remove ();

		}

	}
}
