/*
 * A target item carrying an on/off flag read from the "active" key: "0" clears it, any other value
 * sets it, and a missing key leaves it as constructed, which is false for a new item or the
 * source's value for a copy made through clone.
 */
using UnityEngine;
using LitJson;

public class storyActiveEffectItem : storyTargetsItem {
	protected bool m_activity;


	public storyActiveEffectItem() {
		m_type = StoryItemType.effect_activity;
	}

	public storyActiveEffectItem( storyActiveEffectItem other) : base(other) {
		m_type = StoryItemType.effect_activity;

		m_activity = other.Activity;
		
	}
	
	public bool Activity {
		get { return m_activity; }
	}
	
	public override storyBaseItem clone() {
		return new storyActiveEffectItem(this);
		
	}
	
	public override void initData(JsonData jsData, bool onlyProcessExitKey = false) {
		base.initData(jsData, onlyProcessExitKey);

		if( litJson.have(jsData, "active") ) {
			if( (string)jsData["active"] == "0" ) {
				this.setActivity(false);
			}
			else {
				this.setActivity(true);
			}
		}
	}
	
	public void setActivity( bool b ) {
		m_activity = b;
	}
	

}
