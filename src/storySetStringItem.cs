/*
 * Same data and parsing as the show string item; only its item type, set_string, differs.
 */
using UnityEngine;
using LitJson;

public class storySetStringItem : storyShowStringItem {
		
	public storySetStringItem() {
		m_type = StoryItemType.set_string;
	}
	
	public storySetStringItem( storySetStringItem other) : base(other) {
		
	}
	
	public override storyBaseItem clone() {
		return new storySetStringItem(this);
		
	}

}
