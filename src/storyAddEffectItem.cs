/*
 * A target item that builds its effect list from the "effect" JSON array by asking
 * sessionDescription to create each effect. Copies made through clone call clone on every non-null
 * effect instead of sharing them.
 */
using UnityEngine;
using LitJson;

public class storyAddEffectItem : storyTargetsItem {

	public int						m_effectCount;
	public storyBaseEffect[]	m_effects;
	
	public storyAddEffectItem() {
		m_type = StoryItemType.add_effect;
	}
	
	public storyAddEffectItem( storyAddEffectItem other) : base(other) {
		
		if( other.m_effects != null ) {
			m_effectCount = other.m_effectCount;
			
			m_effects = new storyBaseEffect[other.m_effects.Length];
			for(int i=0,length=other.m_effects.Length;i<length;i++) {
				if( other.m_effects[i] != null ) {
					m_effects[i] = other.m_effects[i].clone();
				}
			}
		}
	}
	
	public override storyBaseItem clone() {
		return new storyAddEffectItem(this);
	}
	
	public override void initData(JsonData jsData, bool onlyProcessExitKey = false) {
		base.initData(jsData, onlyProcessExitKey);
		
		
		if( litJson.have(jsData, "effect") ) {
			initEffects(jsData["effect"]);
		}
	}
	
	public void initEffects( JsonData jsData ) {
		int cnt = jsData.Count;
		// The array has one slot per JSON entry, but only non-null effects are packed at the
		// front; e.g. three entries where the second fails give [a, c, null] with m_effectCount 2.
		m_effects = new storyBaseEffect[cnt];
		m_effectCount = 0;
		for( int i=0; i<cnt;i++ ) {
			storyBaseEffect effect = sessionDescription.instance().createStoryEffect(jsData[i]);			
			if( effect != null ) {
				m_effects[m_effectCount++] = effect;
			}
		}
	}
}
