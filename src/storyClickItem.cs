/*
 * A delay item that also waits for a click: isFinished needs both the delay rule and a prior
 * clicked call. The copy constructor does not copy m_bClicked, so a clone starts unclicked.
 */
using UnityEngine;
using LitJson;

public class storyClickItem : storyDelayItem {
	
	protected bool		m_bClicked;
	
	public storyClickItem() {
		m_type = StoryItemType.click;
	}
	
	public storyClickItem( storyClickItem other) : base(other) {
		
	}
	
	public override storyBaseItem clone() {
		return new storyClickItem(this);
	}
	
	public override void clicked() {
		base.clicked();
		
		m_bClicked = true;
	}
	
	public override bool isFinished() {
		return base.isFinished() && m_bClicked;   
	}
}
