/*
 * Root of the story command items: it holds the command kind and an optional audio name from the
 * "audio" key. Subclasses replace clone through their copy constructors, extend initData, and
 * override the update and input hooks; the base isFinished returns true, so an item with no wait
 * rule of its own completes at once.
 */
using UnityEngine;
using LitJson;

public class storyBaseItem {

	//开场故事动画指令(显示文本,显示图像,删除图像,删除文本,延时//老式修改指令)
	public enum StoryItemType {
		none=0,
		show_image,
		set_image,
		show_string,
        set_string,
		visible,
		delete,
		effect_activity,
		remove_effect,
		add_effect,
		click,
		delay,
		music,
        shake,
	};

	protected StoryItemType		m_type;

	protected string m_audioName = string.Empty;

	public storyBaseItem() {
	}
	
	public storyBaseItem(storyBaseItem other) {
		m_type = other.ItemType;

		m_audioName = other.m_audioName;
	}
	
	public StoryItemType ItemType {
		get { return m_type; }
	}

	public string AudioName {
		get { return m_audioName; }
		set { m_audioName = value; }
	}

	public virtual storyBaseItem clone() {
		return new storyBaseItem(this);
	}

	public virtual void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
		// A missing "audio" key leaves an empty name.
		m_audioName = litJson.stringValue(jsData, "audio", string.Empty);
	}
	
	public virtual void update() {
	}
	
	public virtual void clicked() {
		
	}
	
	public virtual void longTouched() {
		
	}
	
	public virtual void longTouchEnd() {
		
	}
	
	public virtual bool isFinished() {
		return true;
	}

}
