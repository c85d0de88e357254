/*
 * Top bar holding an icon, a title and a note line. When the note text changes, the note is
 * repositioned after a short delay, and a note wider than its background scrolls left every frame
 * and wraps around. setIcon, setTitle and setNote set the content; the refresh button restarts the
 * game through lgameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class normal_top_panel : MonoBehaviour {
	
	protected Transform m_transform;
	public Text m_note;
	public Image m_icon;
	public Text m_title;

	public RectTransform m_noteBgTransform;

	protected RectTransform m_noteTransform;

	protected float updateNotePosWidth;
	/// <summary>
	/// Countdown of frames until the note is repositioned; -1 means nothing is pending.
	/// </summary>
	protected int updateNotePos = -1;
	protected Vector2 updateNotePosTmp = Vector2.zero;

	protected string title = string.Empty;
	// Use this for initialization
	void Start () {
		m_transform = gameObject.transform;
		m_noteTransform = m_note.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		// setNote sets the countdown to 1, so the reposition runs on the second Update after it,
		// using the rect width read at that point.
		if (updateNotePos >= 0) {
			if (updateNotePos == 0) {
				if (m_noteTransform.rect.width > m_noteBgTransform.rect.width) {
					// Keeps the left edge where it was: an old x of 0 and old width of 200 with a
					// new width of 300 gives x 50.
					m_noteTransform.anchoredPosition = new Vector2 (updateNotePosTmp.x - updateNotePosWidth / 2 + m_noteTransform.rect.width / 2, updateNotePosTmp.y);
				}
				else {
					// With a background 400 wide and a note 100 wide, x becomes 150.
					m_noteTransform.anchoredPosition = new Vector2 (m_noteBgTransform.rect.width / 2 - m_noteTransform.rect.width / 2, updateNotePosTmp.y);
				}
			}
			updateNotePos--;
		}
		
		float width = m_noteTransform.rect.width;
		if (width > m_noteBgTransform.rect.width) {
			Vector2 anchor = m_noteTransform.anchoredPosition;
			// Once the note's right edge passes the background's left edge, the note jumps so it
			// starts just past the right edge.
			if (anchor.x + width / 2 < - m_noteBgTransform.rect.width / 2) {
				m_noteTransform.anchoredPosition = new Vector2 (m_noteBgTransform.rect.width / 2 + width / 2, anchor.y);
			} else {
				// Scrolls left at 100 units per second.
				m_noteTransform.anchoredPosition = new Vector2 (anchor.x - GameTime.deltaTime * 100, anchor.y);
			}
		}
	}

	public void RefrashButtonClicked(){
		lgameManager.instance ().startGame (string.Empty);
	}

	public void setIcon(string name){
		m_icon.sprite = lgameDatas.Instance.getGameIconSprite (name);
		if (m_icon.sprite != null) {
			// Sizes the icon to the sprite's rect and offsets it by half that size; a null sprite
			// leaves size and position unchanged.
			m_icon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (m_icon.sprite.rect.width, m_icon.sprite.rect.height);
			m_icon.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (m_icon.sprite.rect.width / 2, m_icon.sprite.rect.height / 2);
		}
	}
	public void setTitle(string s){
		m_title.text = s;
	}

	public void setNote(string s){

		updateNotePosWidth = m_noteTransform.rect.width;
		updateNotePosTmp = m_noteTransform.anchoredPosition;
		m_note.text = s;
		updateNotePos = 1;
	}

	public void addNote(string s){
		// Pieces are appended without the newline, so adding "a\nb" appends "ab".
		string[] datas = s.Split ('\n');
		for (var i = 0; i < datas.Length; i++) {
			setNote(m_note.text + datas[i]);
		}
	}
}
