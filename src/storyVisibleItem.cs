/*
 * A target item carrying a visibility flag read from the "visible" key: "0" hides, any other value
 * shows, and a missing key leaves it as constructed, which is false for a new item or the source's
 * value for a copy.
 */
using UnityEngine;
using LitJson;

public class storyVisibleItem : storyTargetsItem {

	protected bool m_visible;

	public storyVisibleItem() {
		m_type = StoryItemType.visible;
	}
	
	public storyVisibleItem( storyVisibleItem other) : base(other) {
		m_visible = other.Visible;
	}
	
	public bool Visible {
		get { return m_visible; }
	}
	
	public override storyBaseItem clone() {
		return new storyVisibleItem(this);
		
	}
	
	public override void initData(JsonData jsData, bool onlyProcessExitKey = false) {
		base.initData(jsData, onlyProcessExitKey);

		if( litJson.have(jsData, "visible") ) {
			if( (string)jsData["visible"] == "0" ) {
				this.setVisible(false);
			}
			else {
				this.setVisible(true);
			}
		}
	}
	
	public void setVisible( bool b ) {
		m_visible = b;
	}

}
