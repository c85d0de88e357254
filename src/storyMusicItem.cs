/*
 * Item naming a music track from the "name" key and a loop value from "loop", which is -1 when the
 * key is missing; copies keep both.
 */
using UnityEngine;
using LitJson;

public class storyMusicItem : storyBaseItem {
	
	public string m_musicName = string.Empty;

	public int m_loop = -1;

	public storyMusicItem() {
		m_type = StoryItemType.music;
	}
	
	public storyMusicItem( storyMusicItem other) : base(other) {
		m_musicName = other.m_musicName;
        m_loop = other.m_loop;
	}
	
	public override storyBaseItem clone() {
		return new storyMusicItem(this);
	}

	public override void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
		base.initData(jsData, onlyProcessExitKey);

        m_musicName = litJson.stringValue(jsData, "name", string.Empty);
        // int.Parse throws a FormatException if "loop" is not a whole number.
        m_loop = int.Parse( litJson.stringValue(jsData, "loop", "-1") );
	}
}
