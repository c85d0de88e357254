/*
 * Virtual joystick and touch tracker on a UI RectTransform. With UseRocker on, a first touch
 * inside the rect shows a background and knob at that point. Dragging moves the knob, clamped to
 * the maximum radius, and sets DirectX and DirectY to the offset divided by that radius, with both
 * zeroed inside the minimum radius; releasing hides both images. With UseRocker off, Actived and
 * m_screenPos only follow the pointer's press, drag and release. Only the first pointer drives it,
 * and m_nTouchCount counts pointers that are down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class rocker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	public float m_maxRadius = 200;
	public float m_minRadius = 80;
	private float _maxLen;
	private float _minLen;
	public bool m_debug = false;

	private bool m_bUseRocker;

	public bool UseRocker{get{return m_bUseRocker;} set{m_bUseRocker = value;}}
	
	public RectTransform bgImage;
	public RectTransform spriteImage;
	public RectTransform m_rectTransform;
	public Vector2  m_screenPos;
	public Text info;

	// Use this for initialization
	void Start () {
		// Scales the images by the screen height relative to keepSize.m_designHeight; the radii
		// below are scaled by the same ratio.
		bgImage.localScale = new Vector3 (Screen.height / keepSize.m_designHeight, Screen.height / keepSize.m_designHeight, 1);
		bgImage.gameObject.SetActive (false);
		spriteImage.GetComponent<Transform> ().localScale = new Vector3 (Screen.height / keepSize.m_designHeight, Screen.height / keepSize.m_designHeight, 1);
		spriteImage.gameObject.SetActive (false);

		m_nTouchCount = 0;

		m_maxRadius = m_maxRadius * (Screen.height / keepSize.m_designHeight);
		m_minRadius = m_minRadius * (Screen.height / keepSize.m_designHeight);

		// Swapped so that the larger value is always the maximum.
		if (m_maxRadius < m_minRadius) {
			float s = m_maxRadius;
			m_maxRadius = m_minRadius;
			m_minRadius = s;
		}
		// Squared radii let drag distances be compared without taking a square root.
		_maxLen = m_maxRadius * m_maxRadius;
		_minLen = m_minRadius * m_minRadius;

		if (!m_debug) {
			info.gameObject.SetActive(false);
		}

		m_startPos = spriteImage.GetComponent<RectTransform> ().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {

	}

	private int m_nTouchCount;
	private bool _actived;
	public bool Actived{get{return _actived;}}
	private float _directX;
	private float _directY;
	protected Vector2 m_startPos;

	public float DirectX{get{return _directX;}}
	public float DirectY{get{return _directY;}}
	
	public virtual void OnDrag(PointerEventData eventData)
	{
		// Drags are ignored while more than one pointer is down.
		if (m_nTouchCount == 1) {
			if (m_bUseRocker) {
				Vector2 pos = getTouchPos (eventData);
				float nLenx = (pos.x - m_startPos.x);
				float nLeny = (pos.y - m_startPos.y);
				float nLen = nLenx * nLenx + nLeny * nLeny;
				if (nLen > _maxLen) {
					// Beyond the maximum radius, the knob is placed on the circle in the same
					// direction.
					pos = getPositionOnRadius (pos);
				}
				spriteImage.anchoredPosition = pos;
				// nLen is the unclamped squared distance; the area inside the minimum radius is a
				// dead zone.
				if (nLen > _minLen) {
					excuse (pos);
				} else {
					_directX = 0;
					_directY = 0;

					_actived = false;
				}
			} else {
				m_screenPos = eventData.position;
			}
		}
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		m_nTouchCount ++;
		if (m_nTouchCount == 1) {
			if (m_bUseRocker) {
				Vector2 pos = getTouchPos (eventData);
				Rect rect = m_rectTransform.rect;
				// A first touch outside the rect returns before the stick is shown or m_startPos
				// is moved.
				if (pos.x < -rect.width/2 || pos.y < -rect.height/2 || pos.x > rect.width/2 || pos.y > rect.height/2) {
					return;
				}

				bgImage.gameObject.SetActive(true);
				spriteImage.gameObject.SetActive (true);
				spriteImage.anchoredPosition = pos;
				bgImage.anchoredPosition = pos;

				m_startPos = pos;
			} else {
				_actived = true;
				m_screenPos = eventData.position;
			}
		}
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		m_nTouchCount --;
		// State is reset only when the last pointer lifts.
		if (m_nTouchCount == 0) {
			if (m_bUseRocker) {
				spriteImage.anchoredPosition = m_startPos;	
				_directX = 0;
				_directY = 0;
				_actived = false;
				if(m_debug){
					info.text = "x = 0; y = 0\ndx = 0; dy = 0";
				}

				bgImage.gameObject.SetActive(false);
				spriteImage.gameObject.SetActive (false);
			} else {
				_actived = false;
				m_screenPos = eventData.position;
			}
		}
	}

	private void excuse(Vector2 pos){
		float dx = 0.0f;
		float dy = 0.0f;
		
		// Dividing by the maximum radius keeps each value between -1 and 1 after clamping: with a
		// radius of 200, an offset of (100, 0) gives 0.5 and 0.
		dx = (pos.x - m_startPos.x) / m_maxRadius;
		dy = (pos.y - m_startPos.y) / m_maxRadius;
		
		if (m_debug) {
			info.text = "x=" + (pos.x - m_startPos.x) + ";y=" + (pos.y - m_startPos.y) + "\ndx=" + dx + ";dy=" + dy;
		}
		_directX = dx;
		_directY = dy;
		_actived = true;
	}

	private Vector2 getTouchPos(PointerEventData eventData){
		Vector2 pos;
		// Converts the screen point into m_rectTransform's local space, the same space used for
		// the start and knob positions.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rectTransform, eventData.position, eventData.pressEventCamera, out pos);
		return pos;
	}

	private Vector2 getPositionOnRadius(Vector2 pos){
		// A zero x offset divides to infinity, and Atan then gives ±90°, so straight vertical
		// drags still work; a negative x offset adds π because Atan only returns angles from -90°
		// to 90°.
		double angle = System.Math.Atan ((pos.y - m_startPos.y) / (pos.x - m_startPos.x));
		if ((pos.x - m_startPos.x) < 0) {
			angle += System.Math.PI;
		}
		double xd = (m_maxRadius) * System.Math.Cos (angle) + m_startPos.x;
		double yd = (m_maxRadius) * System.Math.Sin (angle) + m_startPos.y;
		return new Vector2 ((float)xd, (float)yd);
	}
}
