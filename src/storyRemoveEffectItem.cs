/*
 * A target item of type remove_effect, carrying only the target names read by its base.
 */
using UnityEngine;
using LitJson;

public class storyRemoveEffectItem : storyTargetsItem {
	
	public storyRemoveEffectItem() {
		m_type = StoryItemType.remove_effect;
	}
	
	public storyRemoveEffectItem( storyRemoveEffectItem other) : base(other) {
		
	}
	
	public override storyBaseItem clone() {
		return new storyRemoveEffectItem(this);
		
	}
}
