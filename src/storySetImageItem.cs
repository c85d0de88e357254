/*
 * Same data and parsing as the show image item; only its item type, set_image, differs.
 */
using UnityEngine;
using LitJson;

public class storySetImageItem : storyShowImageItem {
		
	public storySetImageItem() {
		m_type = StoryItemType.set_image;
	}
	
	public storySetImageItem( storySetImageItem other) : base(other) {
		
	}
	
	public override storyBaseItem clone() {
		return new storySetImageItem(this);
		
	}

}
