/*
 * Drives an orthographic camera's position and zoom. Awake resets it to the start position and
 * zoom. MoveCamera and ZoomCamera record a target and a speed, and Update steps toward them each
 * frame until it gets within 0.01. Before those steps, FollowTargets eases the view to frame every
 * live player. BoundCamera runs after each change: it clamps the zoom and pushes the view back
 * inside the configured rectangle.
 */
using UnityEngine;

namespace Base {
	public class BaseCameraLogic : BaseMonoBehaviour {
		public bool followX;
		public bool followY;
		public BasePlayer[] players;
		public bool canMove;
		public bool boundX;
		/// <summary>
		/// With the defaults (bounds 0..12.8 by 0..7.2, start 6.4, 3.6, zoom 3.6), the camera sits
		/// at the centre of the bounded area and its view exactly fills the height, since 2 × 3.6 =
		/// 7.2.
		/// </summary>
		public float rightBound = 12.8f;
		public float leftBound;
		public bool boundY;
		public float topBound = 7.2f;
		public float bottomBound;
		public float startPosX = 6.4f;
		public float startPosY = 3.6f;
		public bool canDrag;
		
		public bool canZoom;
		public bool boundZoom;
		public bool canWheel;
		public bool canPinch;
		public bool canSwipe;
		public bool canPress;
		/// <summary>
		/// The input manager compares both tolerances against distances between screen positions,
		/// so they are in pixels, not world units.
		/// </summary>
		public float dragTolerance = 10f;
		public float zoomMin = 3.6f;
		public float zoomStart = 3.6f;
		public float zoomMax = 3.6f;
		public float zoomStep = 0.5f;
		public float pinchStep = 0.5f;
		public float swipeTolerance = 50f;
		/// <summary>
		/// These hold the state of one eased zoom and one eased move. ZoomCamera and MoveCamera set
		/// them, and Update reads them until each target is reached.
		/// </summary>
		protected bool zoomCamera;
		protected float cameraZoom;
		protected float oldCameraZoom;
		protected float zoomSpeed;
		protected bool moveCamera;
		protected Vector2 cameraPos;
		protected Vector2 oldCameraPos;
		protected float cameraSpeed;
		protected Camera cam;
		
		protected virtual void Awake () {
			cam = GetComponent<Camera>();
			ResetCamera();
		}
		public void ResetCamera () {
			cam.orthographic = true;
			cam.orthographicSize = zoomStart;
			cam.gameObject.ChangePosXY(startPosX, startPosY);
			BoundCamera();
		}
		/// <summary>
		/// Speed is the size change divided by time, so the zoom takes about time seconds. For
		/// example, going from 3.6 to 5 in 0.1 gives 14 units per second.
		/// </summary>
		public virtual void ZoomCamera (float newZoom, float time) {
			if (canZoom) {
				oldCameraZoom = cam.orthographicSize;
				cameraZoom = newZoom;
				zoomSpeed = Mathf.Abs(newZoom - oldCameraZoom) / time;
				zoomCamera = true;
			}
		}
		public virtual void MoveCamera (Vector2 newPos, float time) {
			if (canMove) {
				oldCameraPos = new Vector2(cam.transform.position.x, cam.transform.position.y);
				cameraPos = newPos;
				// Speed is the straight-line distance over time, so a diagonal move arrives in the
				// same time as a straight one of equal length.
				cameraSpeed = Mathf.Abs((newPos - oldCameraPos).magnitude) / time;
				moveCamera = true;
			}
		}
		protected virtual void Update () {
			// Following runs first in the frame, and any move or zoom in progress then steps from
			// the position it left.
			FollowTargets();
			if (moveCamera) {
				Vector2 currentPos = new Vector2(cam.transform.position.x, cam.transform.position.y);
				Vector2 newPos;
				float distance = Vector2.Distance(currentPos, cameraPos);
				// Inside 0.01 the position snaps to the target and the flag clears, so the move
				// ends instead of creeping on forever.
				if (distance <= 0.01f) {
					newPos = cameraPos;
					moveCamera = false;
				} else {
					newPos = Vector2.MoveTowards(currentPos, cameraPos, Time.deltaTime * cameraSpeed);
				}
				cam.gameObject.ChangePosXY(newPos);
				BoundCamera();
			}
			if (zoomCamera) {
				float currentZoom = cam.orthographicSize;
				float newZoom;
				float distance = Mathf.Abs(currentZoom - cameraZoom);
				if (distance <= 0.01f) {
					newZoom = cameraZoom;
					zoomCamera = false;
				} else {
					newZoom = Mathf.MoveTowards(currentZoom, cameraZoom, Time.deltaTime * zoomSpeed);
				}
				cam.orthographicSize = newZoom;
				// Bounding after each zoom step keeps a wider view from exposing area outside the
				// limits.
				BoundCamera();
			}
		}
		/// <summary>
		/// The half-width is size × aspect and the half-height is size. For example, at size 3.6
		/// and aspect 16/9 the half-width is 6.4; with bounds 0..12.8 and pos.x 5, the left edge is
		/// -1.4, so x becomes 0 + 6.4 = 6.4.
		/// </summary>
		protected virtual void BoundCamera () {
			if (boundZoom || boundX || boundY) {
				Vector2 pos = new Vector2(cam.transform.position.x, cam.transform.position.y);
				if (boundZoom) {
					cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, zoomMin, zoomMax);
				}
				if (boundX) {
					// Get X Extents
					float posDist = cam.orthographicSize * cam.aspect;
					float posMin = pos.x - posDist;
					float posMax = pos.x + posDist;
					float boundDist = rightBound - leftBound;
					// If the view is wider than the bounds, it cannot fit either side, so it is
					// centred on the bounded range instead.
					if (posDist > boundDist / 2) {
						pos.x = leftBound + boundDist / 2;
					} else if (posMin < leftBound) {
						// (posMax - posMin) / 2 is just the half-extent, so this puts the view's
						// edge on the bound.
						pos.x = leftBound + (posMax - posMin) / 2;
					} else if (posMax > rightBound) {
						pos.x = rightBound - (posMax - posMin) / 2;
					}
				}
				if (boundY) {
					// Get Y Extents
					float posDist = cam.orthographicSize;
					float posMin = pos.y - posDist;
					float posMax = pos.y + posDist;
					float boundDist = topBound - bottomBound;
					if (posDist > boundDist / 2) {
						pos.y = bottomBound + boundDist / 2;
					} else if (posMin < bottomBound) {
						pos.y = bottomBound + (posMax - posMin) / 2;
					} else if (posMax > topBound) {
						pos.y = topBound - (posMax - posMin) / 2;
					}
				}
				cam.gameObject.ChangePosXY(pos);
			}
		}
		private void FollowTargets () {
			Vector2 pos = new Vector2(cam.transform.position.x, cam.transform.position.y);
			float camSize = cam.orthographicSize;
			// Three world units of margin are added around the players so none of them sits on the
			// screen edge.
			float camPadding = 3;
			if (followX || followY) {
				bool firstPass = true;
				Vector2 maxPos = Vector2.zero;
				Vector2 minPos = Vector2.zero;
				int numPlayers = 0;
				// When followX or followY is set, players must be assigned, because its Length is
				// read. Null, non-playing and dead entries are skipped.
				for (int i = 0; i < players.Length; ++i) {
					if (players[i] != null && players[i].playing && !players[i].dead) {
						Vector2 pPos = players[i].GetCenter();
						if (firstPass) {
							firstPass = false;
							maxPos = new Vector2(pPos.x, pPos.y);
							minPos = new Vector2(pPos.x, pPos.y);
						} else {
							if (pPos.x < minPos.x) minPos.x = pPos.x;
							if (pPos.y < minPos.y) minPos.y = pPos.y;
							if (pPos.x > maxPos.x) maxPos.x = pPos.x;
							if (pPos.y > maxPos.y) maxPos.y = pPos.y;
						}
						++numPlayers;
					}
				}
				// With no live players, the camera is left where it is.
				if (numPlayers > 0) {
					minPos.x -= camPadding;
					minPos.y -= camPadding;
					maxPos.x += camPadding;
					maxPos.y += camPadding;
					// An axis that is not followed asks for no size, so the followed one sets it alone.
					float tSizeX = 0;
					float tSizeY = 0;
					if (followX) {
						float tx = maxPos.x - minPos.x;
						// Example: players at x 0 and 10 and y 0 and 2 give a padded box 16 wide
						// and 8 high. At aspect 16/9 that needs size 4.5 for x and 4 for y,
						// centred at (5, 1).
						tSizeX = (tx / cam.aspect) / 2;
						pos.x = (maxPos.x + minPos.x) / 2;
					}
					if (followY) {
						float ty = maxPos.y - minPos.y;
						tSizeY = ty / 2;
						pos.y = (maxPos.y + minPos.y) / 2;
					}
					// The larger of the two sizes is taken so that both axes fit.
					camSize = Mathf.Max(tSizeX, tSizeY);
					// Lerping by 2 × deltaTime closes roughly that fraction of the gap each frame,
					// giving an eased follow rather than a jump.
					cam.orthographicSize = Mathf.Lerp(cam.orthographicSize,
						camSize, Time.deltaTime * 2);
					cam.gameObject.ChangePosXY(
						Mathf.Lerp(cam.transform.position.x, pos.x, Time.deltaTime * 2),
						Mathf.Lerp(cam.transform.position.y, pos.y, Time.deltaTime * 2));
					BoundCamera();
				}
			}
		}
	}
}
