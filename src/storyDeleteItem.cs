/*
 * A target item of type delete; it carries nothing beyond the comma-separated target names read by
 * its base.
 */
using UnityEngine;
using LitJson;

public class storyDeleteItem : storyTargetsItem {
	
	public storyDeleteItem() {
		m_type = StoryItemType.delete;
	}
	
	public storyDeleteItem( storyDeleteItem other) : base(other) {
	}
	
	public override storyBaseItem clone() {
		return new storyDeleteItem(this);
	}
}
