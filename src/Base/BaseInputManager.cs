/*
 * Base singleton that turns screen input into camera actions once per LateUpdate. It first prunes
 * removed listeners and finds the highest input group among them. Then it tries pinch,
 * press/drag/swipe and wheel in that order, stopping at the first one that reports input. Pinch,
 * Wheel, Drag, Swipe and Press are virtual hooks, and the defaults call ZoomCamera, MoveCamera or
 * broadcast Press on the main camera's BaseCameraLogic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base {
	public abstract class BaseInputManager <T> : BaseSingleton<T> where T : BaseInputManager<T> {
		public int maxPlayers = 1;
		public int topGroup = 0;
		[HideInInspector] public bool cameraLock = false;
		/// <summary>
		/// Either flag set skips camera input for the frame and drops any press in progress.
		/// uiClicked is cleared at the end of every LateUpdate, so it blocks just one frame.
		/// </summary>
		[HideInInspector] public bool uiClicked = false;
		protected List<BaseInputListener> inputList = new List<BaseInputListener>();
		protected Vector2 dragStartPos;
		protected int dragFingerId;
		protected bool pressed;
		protected bool hasMoved;
		protected float pinchDistance;
		
		/// <summary>
		/// Listeners set this flag when they change, and the list is re-scanned only on those
		/// frames.
		/// </summary>
		public static bool inputListenerChanged = false;
		public virtual void AddInputListener (BaseInputListener l) {
			inputList.Add(l);
		}
		protected virtual void LateUpdate () {
			if (inputListenerChanged) {
				// topGroup becomes the highest inputGroup among listeners that can receive input,
				// with 0 as the floor.
				topGroup = 0;
				for (int i = 0; i < inputList.Count; ++i) {
					BaseInputListener l = inputList[i];
					if (l.toRemove) {
						inputList.Remove(l);
						// Stepping i back keeps the element that shifted into the removed slot
						// from being skipped.
						--i;
					} else if (l.CanReceiveInput() && l.inputGroup > topGroup) {
						topGroup = l.inputGroup;
					}
				}
				inputListenerChanged = false;
			}
			if (!cameraLock && !uiClicked) {
				Camera cam = Camera.main;
				BaseCameraLogic camLogic = cam != null ? cam.GetComponent<BaseCameraLogic>() : null;
				if (cam != null && camLogic != null) {
					bool gotInput = false;
					// The order gives pinch priority over press, and press over the wheel, so one
					// frame triggers at most one camera action.
					if (!gotInput && camLogic.canPinch) {
						gotInput = CheckPinch(cam, camLogic);
					}
					if (!gotInput) {
						gotInput = CheckPress(cam, camLogic);
					}
					if (!gotInput && camLogic.canWheel) {
						gotInput = CheckWheel(cam, camLogic);
					}
				} else {
					pressed = false;
				}
			} else {
				pressed = false;
			}
			// This runs even when input was skipped, so a UI click suppresses camera input for
			// that frame only.
			uiClicked = false;
		}
		protected virtual bool CheckPinch (Camera cam, BaseCameraLogic camLogic) {
			float direction = 0f;
			// Only exactly two touches count as a pinch. A Began phase resets the baseline
			// distance, and a Moved phase reports the signed change from it.
			if (Input.touchCount == 2) {
				Touch touch1 = Input.GetTouch(0);
				Touch touch2 = Input.GetTouch(1);
				if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began) {
					pinchDistance = Vector2.Distance(touch1.position, touch2.position);
				} else if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
					float newDistance = Vector2.Distance(touch1.position, touch2.position);
					float dif = Mathf.Abs(newDistance - pinchDistance);
					if (newDistance > pinchDistance) {
						direction = dif;
					} else if (newDistance < pinchDistance) {
						direction = -dif;
					}
					pinchDistance = newDistance;
				}
			}
			if (direction != 0f) {
				// The pixel change is clamped to ±1. A 30-pixel spread therefore gives 1, and each
				// pinch frame moves the zoom by at most pinchStep.
				Pinch(cam, camLogic, Mathf.Clamp(direction, -1f, 1f));
				return true;
			} else {
				return false;
			}
		}
		protected virtual bool CheckPress (Camera cam, BaseCameraLogic camLogic) {
			// GetMouseButtonUp is included so the release frame still reaches the press handling.
			if (Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
				Vector2 currentPos = Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
				bool phaseBegan = Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);
				bool phaseEnded = Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Ended : Input.GetMouseButtonUp(0);
				// The mouse uses -1 as its finger id, so a touch taking over from a mouse press,
				// or another finger, counts as a different pointer.
				int fingerId = Input.touchCount == 1 ? Input.GetTouch(0).fingerId : -1;
				
				if (phaseBegan) {
					dragFingerId = fingerId;
					dragStartPos = currentPos;
					hasMoved = false;
					pressed = true;
				}
				// A different pointer from the one that began the press cancels it, so no drag or
				// press comes from mixed input.
				if (pressed && dragFingerId != fingerId) {
					pressed = false;
					return false;
				}
				
				bool swiped = false;
				float dist = Vector2.Distance(currentPos, dragStartPos);
				// Swipe is checked before drag. With the defaults (50 vs 10 pixels), a long move
				// becomes a swipe only when canSwipe is set. Resetting dragStartPos makes each
				// swipe measure from the last one.
				if (dist >= camLogic.swipeTolerance && pressed && camLogic.canSwipe) {
					swiped = true;
					hasMoved = true;
					Vector2 delta = currentPos - dragStartPos;
					Swipe(cam, camLogic, delta);
					dragStartPos = currentPos;
					return true;
				}
				
				// Past dragTolerance, the move counts as a drag even if canDrag is off, so the
				// later release is not treated as a press.
				bool dragged = dist >= camLogic.dragTolerance;
				if (!swiped && dragged && pressed) {
					hasMoved = true;
					// Screen points are converted to world space before subtracting, so the delta
					// matches the current zoom. Resetting dragStartPos makes each frame's delta
					// incremental.
					Vector2 delta =	(Vector2)(cam.ScreenToWorldPoint(currentPos) -
						cam.ScreenToWorldPoint(dragStartPos));
					if (camLogic.canDrag) {
						Drag(cam, camLogic, delta);
					}
					dragStartPos = currentPos;
					return true;
				}
				
				// A press fires only on release, and only if the pointer never passed the drag or
				// swipe tolerance.
				if (phaseEnded && !hasMoved && pressed) {
					pressed = false;
					if (camLogic.canPress) {
						currentPos = Input.touchCount == 1 ? Input.GetTouch(0).position :
							(Vector2)Input.mousePosition;
						Ray ray = cam.ScreenPointToRay(currentPos);
						RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
						Press(cam, camLogic, hit);
						return true;
					}
				}
			} else {
				pressed = false;
			}
			return false;
		}
		protected virtual bool CheckWheel (Camera cam, BaseCameraLogic camLogic) {
			float direction = Input.mouseScrollDelta.y;
			if (direction != 0f) {
				Wheel(cam, camLogic, Mathf.Clamp(direction, -1f, 1f));
				return true;
			} else {
				return false;
			}
		}
		protected virtual void Pinch (Camera cam, BaseCameraLogic camLogic, float value) {
			// A positive value (fingers spreading) raises the orthographic size by pinchStep over
			// 0.1 seconds.
			camLogic.ZoomCamera(cam.orthographicSize +
				value * camLogic.pinchStep, 0.1f);
		}
		protected virtual void Wheel (Camera cam, BaseCameraLogic camLogic, float value) {
			// A positive scroll lowers the orthographic size by zoomStep over 0.1 seconds, the
			// opposite sign to Pinch.
			camLogic.ZoomCamera(cam.orthographicSize -
				value * camLogic.zoomStep, 0.1f);
		}
		protected virtual void Drag (Camera cam, BaseCameraLogic camLogic, Vector2 value) {
			// The camera moves against the finger's world delta, so the point under the finger
			// stays there. A time of 0.01 makes the move almost instant.
			camLogic.MoveCamera(cam.transform.position - (Vector3)value, 0.01f);
		}
		protected virtual void Swipe (Camera cam, BaseCameraLogic camLogic, Vector2 value) { }
		protected virtual void Press (Camera cam, BaseCameraLogic camLogic, RaycastHit2D hit) {
			// Press is broadcast only to an object carrying a BaseInputListener that agrees to
			// react. DontRequireReceiver avoids an error when no component handles it.
			if (hit) {
				BaseInputListener inputListener =
					hit.transform.gameObject.GetComponent<BaseInputListener>();
				if (inputListener != null &&
					inputListener.ShouldReactToInput())
				{
					hit.transform.gameObject.BroadcastMessage("Press",
						SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
