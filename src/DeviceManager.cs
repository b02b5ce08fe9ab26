/*
 * Turns raw mouse and touch input into two static events and opens a quit prompt on Escape. The
 * first event is a long press after about 0.2 s of holding; the second is one swipe per fast drag.
 * Update polls input every frame. Desktop reads only the left mouse button, and other devices read
 * only the first touch. The timer and flags are fields because a hold or a swipe spans many frames
 * but must fire once.
 */
using UnityEngine;

public delegate void LongTouchEventHandler(Vector2 touchPos);
public delegate void WipeEventHandler(SwipeDirection direction);

public class DeviceManager : SingletonMono<DeviceManager> {

	public static event LongTouchEventHandler longTouchEvent;
	public static event WipeEventHandler wipeEvent;

	private bool swiping = false;
	private bool eventSent = false;
	private Vector2 lastPosition;

	/// <summary>
	/// Seconds held so far; it counts up only to 0.2, then the long touch fires once and longTouch
	/// blocks repeats until release or movement.
	/// </summary>
	float sumTime = 0;
	bool longTouch = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// In PvP mode Escape is ignored; outside it, the quit popup opens only when no other
			// popup is active.
			if (SingletonMono<GameManager>.Instance.isPvPMode) return;

			if (SingletonMono<UIManager>.Instance.IsExistActivePopup () == false) {
				SingletonMono<GameManager>.Instance.GameQuitPopup ();
			}
		}

		if (SystemInfo.deviceType == DeviceType.Desktop) {
			if (Input.GetMouseButton (0)) {
				if (sumTime < 0.2f) {
					sumTime += Time.deltaTime;
				} else {
					if (longTouch == false) {
						longTouch = true;
						if (longTouchEvent != null)	longTouchEvent (Input.mousePosition);
					}
				}
			} else {
				sumTime = 0;
				longTouch = false;
			}
		} else {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch (0);

				if (touch.phase == TouchPhase.Stationary) {
					if (sumTime < 0.2f) {
						sumTime += Time.deltaTime;
					} else {
						if (longTouch == false) {
							longTouch = true;
							if (longTouchEvent != null) longTouchEvent (touch.position);
						}
					}
				} else if (touch.phase == TouchPhase.Ended) {
					sumTime = 0;
					longTouch = false;
				} else if (touch.phase == TouchPhase.Began) {
					sumTime = 0;
					longTouch = false;
				} else if (touch.phase == TouchPhase.Moved) {
					sumTime = 0;
					longTouch = false;
				}

				float SWIPE_THRESHOLD = 10f;
				// sqrMagnitude is compared with 10, so the finger must move more than about 3.16
				// pixels in one frame; the first such frame only records the start position.
				if (Input.GetTouch (0).deltaPosition.sqrMagnitude > SWIPE_THRESHOLD) {
					if (swiping == false) {
						swiping = true;
						lastPosition = Input.GetTouch (0).position;
					} else {
						if (eventSent == false) {
							Vector2 deltaPosition = Input.GetTouch (0).position - lastPosition;
							SwipeDirection swipeDirection = SwipeDirection.Left;

							// The larger axis of the movement since the start picks the direction;
							// equal components fall to the vertical branch.
							if (Mathf.Abs (deltaPosition.x) > Mathf.Abs (deltaPosition.y)) {
								if (deltaPosition.x < 0) {
									swipeDirection = SwipeDirection.Right;
								} else {
									swipeDirection = SwipeDirection.Left;
								}
							} else {
								if (deltaPosition.y < 0) {
									swipeDirection = SwipeDirection.Up;
								} else {
									swipeDirection = SwipeDirection.Down;
								}
							}

							if (wipeEvent != null) {
								wipeEvent (swipeDirection);
							}
							eventSent = true;
						}
					}
				} else {
					// A frame with little movement ends the swipe, so the next fast movement can
					// send a new event.
					swiping = false;
					eventSent = false;
				}
			}
		}
	}
}
