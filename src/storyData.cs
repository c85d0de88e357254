/*
 * Session data for a story screen: background music and image names, fade-in and fade-out switches
 * with their times (1 by default), and the story items with their count; the constructor marks the
 * UI type as story.
 */
using UnityEngine;
using LitJson;

public class storyData : sessionData {
	
	public string storyBgMusic = string.Empty;				//游戏背景音乐
	public string gameBgImage = string.Empty;			//游戏背景图片
	
	public bool sceneFadeIn = true;
	public float sceneFadeInTime = 1.0f;
	
	public bool sceneFadeOut = true;
	public float sceneFadeOutTime = 1.0f;
	
	public int storyItemCount;
	public storyBaseItem[] m_StoryItems;

	public storyData() {
		m_uiType = UIType.story;
	}
}
