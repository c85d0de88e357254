/*
 * Turns pointer events on a full-screen panel into three callbacks. A press released within 0.5 s
 * of GameTime with no drag fires clickedDelegate. Holding for 0.5 s fires LongTouchDelegate once
 * per press, and releasing after that fires LongTouchEndDelegate. m_nTouchCount counts active
 * pointers, so only the first press resets state and only the last release reports.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class tackTouchPanel : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
{
	protected int m_nTouchCount;
	protected bool m_touchValied;
	protected RectTransform m_panelRectTransform;

	protected float m_touchTime;
	public Action clickedDelegate = null;
	public Action LongTouchDelegate = null;
	public Action LongTouchEndDelegate = null;
	// Use this for initialization
	void Start ()
	{
		m_panelRectTransform = gameObject.GetComponent<RectTransform> ();
		// Sized to the screen's pixel dimensions once, in Start.
		m_panelRectTransform.sizeDelta = new Vector2 (Screen.width, Screen.height);
	}
	bool longTouched = false;
	// Update is called once per frame
	void Update ()
	{
		if (m_nTouchCount > 0) {
			m_touchTime += GameTime.deltaTime;
			if (m_touchTime >= 0.5f && LongTouchDelegate != null) {
				// The longTouched flag keeps the long-touch callback to a single call per press,
				// even though the time check stays true on every later frame.
				if (!longTouched) {
					longTouched = true;
					LongTouchDelegate ();
				}

			}
		}
	}

	#region IDragHandler implementation

	public virtual void OnDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Dragging with one pointer cancels the click but not the long touch.
		if (m_nTouchCount == 1) {
			m_touchValied = false;
		}
	}

	#endregion

	#region IPointerDownHandler implementation

	public virtual void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData)
	{
		m_nTouchCount ++;
		if (m_nTouchCount == 1) {
			m_touchValied = true;
			longTouched = false;
			m_touchTime = 0;
		} 
	}
	#endregion

	#region IPointerUpHandler implementation

	public virtual void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData)
	{
		m_nTouchCount --;
		if (m_nTouchCount == 0) {
			longTouched = false;
			// For example, a release at 0.3 s with no drag is a click, and a release at 0.7 s is a
			// long-touch end; the 0.5 s split means one release never fires both.
			if (m_touchValied && clickedDelegate != null && m_touchTime < 0.5f) {
				clickedDelegate ();
			}
			m_touchValied = false;
			if (LongTouchEndDelegate != null && m_touchTime >= 0.5f) {
				LongTouchEndDelegate ();
			}
		} 
	}
	#endregion

	Vector2 getTouchPos (PointerEventData eventData)
	{
		Vector2 ret;
		RectTransformUtility.ScreenPointToLocalPointInRectangle (m_panelRectTransform, eventData.position, eventData.pressEventCamera, out ret);
		return ret;
	}
}
