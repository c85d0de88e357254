/*
 * Plays a scripted story by running the items of a storyData one at a time. sceneStart registers
 * the scene with lgameManager and builds a full-screen touch panel whose tap and long-touch
 * callbacks go to the current item. It then calls startNextTalk, which advances talkIndex and runs
 * the handler for the item's type. Handlers create or change named UI elements kept in m_UIItems,
 * and move straight to the next item when the current one already reports finished. Items still
 * running are polled each frame in sceneUpdate. Once the index passes storyItemCount the game
 * finishes with success.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class lgame_story : sceneBase
{
	public TextAsset testAssert;
	public GameObject storyImagePFB;
	public GameObject storyStringPFB;
	public GameObject storyComplexLabelPFB;
	public GameObject tackTouchPanelPFB;

	protected tackTouchPanel m_tackPanel;

	protected Transform m_transform;
	protected Dictionary <string, UIBaseItem> m_UIItems;

	//==========================================================
	//剧情处理
	protected storyData m_currentStoryData;
	/// <summary>
	/// The setter copies the story's fade flags and times into the scene's fade fields. Assigning
	/// null keeps the previous fade settings. The value must be set before sceneStart runs, because
	/// sceneStart takes the debug path when it is still null.
	/// </summary>
	public storyData currentStoryData
	{
		set{
			m_currentStoryData = value;
			if (m_currentStoryData != null) {
				m_bFadeIn = m_currentStoryData.sceneFadeIn;
				m_bFadeOut = m_currentStoryData.sceneFadeOut;
				m_fFadeInTime = m_currentStoryData.sceneFadeInTime;
				m_fFadeOutTime = m_currentStoryData.sceneFadeOutTime;
			}
		}
		get{
			return m_currentStoryData;
		}
	}

	protected storyBaseItem m_currentStoryItem = null;

	/// <summary>
	/// Starts at -1 so that the first increment in startNextTalk selects item 0.
	/// </summary>
	protected int talkIndex = -1;
	// Use this for initialization
	void Awake ()
	{

	}

	protected override void sceneStart ()
	{
		lgameManager.instance().LGameStory = this;
		base.sceneStart ();
		UnityEngine.Debug.Log ("game_story start");
		// With no story data, the scene turns debug on and hands testAssert to lgameDatas as debug
		// data. It then finishes with startGame and returns before any UI is built, so m_tackPanel
		// and m_UIItems stay null.
		if (m_currentStoryData == null) {
			UnityEngine.Debug.Log ("game_story is null, use debug data");
			lgameManager.instance ().debug = true;
			lgameDatas.Instance.debugDatas = testAssert;
			GameFinish (callType.startGame, string.Empty);
			return;
		}
		lgameDatas.Instance.initGameBg (m_currentStoryData.gameBgImage);
		UIComplexLabel.NeedWaitClick = true;
		m_transform = this.gameObject.transform;

		// Needs a GameObject named "Canvas" in the scene; the touch panel is parented under it.
		Transform trans_canvas = GameObject.Find ("Canvas").transform;
		Transform trans_touchPanel = Instantiate (tackTouchPanelPFB).transform;
		trans_touchPanel.SetParent (trans_canvas);
		m_tackPanel = trans_touchPanel.GetComponent<tackTouchPanel> ();
		m_tackPanel.clickedDelegate = tackPanelTouched;
		m_tackPanel.LongTouchDelegate = tackPanelLongTouched;
		m_tackPanel.LongTouchEndDelegate = tackPanelLongTouchEnd;
		lgameManager.instance ().step = "LgameStory";

		// Maps the names used by story items to the UI elements they created. Show handlers add or
		// replace entries, delete removes them, and every other handler only looks names up.
		m_UIItems = new Dictionary<string, UIBaseItem> ();

		soundManager.StartBgMusic (m_currentStoryData.storyBgMusic, -1);
		// Reset to -1 so that startNextTalk begins at item 0.
		talkIndex = -1;
		startNextTalk ();

	}

	protected override void fadeInFinished ()
	{
		base.fadeInFinished ();
	}

	/// <summary>
	/// The current item is cleared before the index check, so past the last item sceneUpdate and
	/// the touch callbacks see null. Handlers call back into this method when their item is already
	/// finished, so a run of instant items is processed in one nested call chain within a single
	/// frame.
	/// </summary>
	protected void startNextTalk()
	{
		if (m_currentStoryData == null) {
			return;
		}
		talkIndex ++;

		m_currentStoryItem = null;

		if (talkIndex < m_currentStoryData.storyItemCount) {
			m_currentStoryItem = m_currentStoryData.m_StoryItems [talkIndex];
			// The item's sound effect plays once, before its action, whenever AudioName is not
			// empty.
			if (m_currentStoryItem.AudioName.Length > 0) {
				soundManager.playEffect (m_currentStoryItem.AudioName, 1);
			}
			switch (m_currentStoryItem.ItemType) {
			case storyBaseItem.StoryItemType.show_image:
				showImage((storyShowImageItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.show_string:
				showString((storyShowStringItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.set_image:
				setImage((storySetImageItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.set_string:
				setString((storySetStringItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.click:
				startClickItem((storyClickItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.visible:
				setItemVisible((storyVisibleItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.delete:
				deleteItem((storyDeleteItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.add_effect:
				addEffect((storyAddEffectItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.effect_activity:
				effectActive((storyActiveEffectItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.remove_effect:
				removeAction((storyRemoveEffectItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.music:
				playMusic((storyMusicItem)m_currentStoryItem);
				break;
			case storyBaseItem.StoryItemType.shake:
				shakeLevel((storyShakeItem)m_currentStoryItem);
				break;
			// Delay items and unknown types do nothing here. They advance only when sceneUpdate
			// finds them finished.
			case storyBaseItem.StoryItemType.delay:
				break;
			default:
				break;
			}
		} else {
			// For example, with storyItemCount 3 the call that raises talkIndex to 3 ends the game
			// with success.
			GameFinish (callType.success, string.Empty);
		}
	}

	protected void shakeLevel(storyShakeItem item)
	{
		UILevelManager.Instance.shakeLevelPanel (item.levels, item.timeOutTime, item.distance);
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void playMusic(storyMusicItem item)
	{
		soundManager.StartBgMusic (item.m_musicName, item.m_loop);
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void showImage(storyShowImageItem item)
	{
		// An empty name logs an error and returns without advancing. The item then moves on only
		// if sceneUpdate later finds it finished.
		if (item.itemName.Length == 0) {
			UnityEngine.Debug.LogError ("showString name is empty");
			return;
		}
		// itemName may hold several comma-separated names, and each name gets its own image
		// instance. For example, "a,b" creates two images.
		string[] splits = item.itemName.Split (new char[]{','});
		foreach (var itemName in splits) {

			Transform trans_item = Instantiate (storyImagePFB).transform;

			trans_item.SetParent (UILevelManager.Instance.levelPanelTransform(item.depth));

			UIImage image = trans_item.GetComponent<UIImage> ();

			// An element already stored under the same name is destroyed and replaced, so each
			// name maps to at most one element.
			if (m_UIItems.ContainsKey (itemName)) {
				DestroyObject (m_UIItems [itemName].gameObject);
				m_UIItems.Remove (itemName);
			}
			m_UIItems.Add (itemName, image);
			image.initImage (item);
			image.gameObject.name = itemName;

			item.setTargetUIItem (image);
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void showString(storyShowStringItem item)
	{
		if (item.itemName.Length == 0) {
			UnityEngine.Debug.LogError ("showString name is empty");
			return;
		}
		string[] splits = item.itemName.Split (new char[]{','});
		foreach (var itemName in splits) {

			Transform trans_item = Instantiate (storyComplexLabelPFB).transform;

			trans_item.SetParent (UILevelManager.Instance.levelPanelTransform(item.depth));
	
			UIComplexLabel label = trans_item.GetComponent<UIComplexLabel> ();
			// The label is prepared with initAutoLabel before it is registered and given the
			// item's text.
			label.initAutoLabel ();

			if (m_UIItems.ContainsKey (itemName)) {
				DestroyObject (m_UIItems [itemName].gameObject);
				m_UIItems.Remove (itemName);
			}
			m_UIItems.Add (itemName, label);
			label.initString (item);
			label.gameObject.name = itemName;
			item.setTargetUIItem (label);
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void setImage(storySetImageItem item)
	{
		if (item.itemName.Length == 0) {
			UnityEngine.Debug.LogError ("showString name is empty");
			return;
		}
		string[] splits = item.itemName.Split (new char[]{','});
		foreach (var itemName in splits) {

			UIBaseItem item_ui = null;
			if (m_UIItems.ContainsKey (itemName)) {
				item_ui = m_UIItems [itemName];
			}

			// Names that are missing or belong to a non-image element are skipped without any
			// message.
			if (item_ui != null && item_ui.uiType == UIBaseItem.UIType.image) {
				UIImage image = (UIImage)item_ui;
				image.resetImage (item);
				item.setTargetUIItem (image);
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void setString(storySetStringItem item)
	{
		if (item.itemName.Length == 0) {
			UnityEngine.Debug.LogError ("showString name is empty");
			return;
		}
		string[] splits = item.itemName.Split (new char[]{','});
		foreach (var itemName in splits) {
			UIBaseItem item_ui = null;
			if (m_UIItems.ContainsKey (itemName)) {
				item_ui = m_UIItems [itemName];
			}

			// Only complex labels are changed; missing names and elements of other types are
			// skipped.
			if (item_ui != null && item_ui.uiType == UIBaseItem.UIType.complexLabel) {
				UIComplexLabel label = (UIComplexLabel)item_ui;
				label.resetString (item);
				item.setTargetUIItem (label);
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void setItemVisible(storyVisibleItem item)
	{
		int len = item.m_targets.Length;
		for (int i = 0; i < len; i++) {
			// Target names not present in m_UIItems are ignored.
			if (m_UIItems.ContainsKey (item.m_targets [i])) {
				UIBaseItem item_ui = m_UIItems [item.m_targets [i]];
				if (item_ui != null) {
					item_ui.setVisible (item.Visible);
				}

			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void deleteItem(storyDeleteItem item)
	{
		int len = item.m_targets.Length;
		for (int i = 0; i < len; i++) {
			if (m_UIItems.ContainsKey (item.m_targets [i])) {
				UIBaseItem item_ui = m_UIItems [item.m_targets [i]];
				// The name is removed together with its object, so later items that use this name
				// find nothing and skip it.
				DestroyObject (item_ui.gameObject);
				m_UIItems.Remove (item.m_targets[i]);
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void addEffect(storyAddEffectItem item)
	{
		int len = item.m_targets.Length;
		for (int i = 0; i < len; i++) {
			if (m_UIItems.ContainsKey (item.m_targets [i])) {
				UIBaseItem item_ui = m_UIItems [item.m_targets [i]];
				// Every matching target gets a fresh action from each of the first m_effectCount
				// effects, with that effect's repeat setting. For example, 2 targets and 3 effects
				// start 6 actions.
				int count = item.m_effectCount;
				for(int j = 0; j < count; j ++)
				{
					AcAction act = item.m_effects[j].createUIEffect();
					act.setRepeat(item.m_effects[j].Repeat);
					item_ui.runAction(act);
				}
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void effectActive(storyActiveEffectItem item)
	{
		int len = item.m_targets.Length;
		for (int i = 0; i < len; i++) {
			if (m_UIItems.ContainsKey (item.m_targets [i])) {
				UIBaseItem item_ui = m_UIItems [item.m_targets [i]];
				// Applies the item's Activity flag to every action already running on each
				// matching target.
				item_ui.setAllActionActivity (item.Activity);
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	protected void removeAction(storyRemoveEffectItem item)
	{
		int len = item.m_targets.Length;
		for (int i = 0; i < len; i++) {
			if (m_UIItems.ContainsKey (item.m_targets [i])) {
				UIBaseItem item_ui = m_UIItems [item.m_targets [i]];
				item_ui.removeAllAction ();
			}
		}
		if (item.isFinished ()) {
			startNextTalk ();
		}
	}

	/// <summary>
	/// Does nothing, so a click item moves on only through sceneUpdate polling and the taps
	/// forwarded by tackPanelTouched.
	/// </summary>
	protected void startClickItem(storyClickItem item)
	{

	}
	/// <summary>
	/// Clears the registration made in sceneStart.
	/// </summary>
	protected override void sceneDestory ()
	{
		base.sceneDestory ();
		UnityEngine.Debug.Log ("lgameStory destroy");
		lgameManager.instance().LGameStory = null;
	}
	// Update is called once per frame
	protected override void sceneUpdate ()
	{
		base.sceneUpdate ();
		// Items are updated and advanced only while the base scene step is
		// config.gameSceneStep.game.
		if (m_sceneStep == config.gameSceneStep.game && m_currentStoryItem != null) {
			m_currentStoryItem.update ();
			if (m_currentStoryItem.isFinished ()) {
				startNextTalk ();
			}
		}

	}

	/// <summary>
	/// Forwards a short tap to the running item, if there is one.
	/// </summary>
	public void tackPanelTouched()
	{
		UnityEngine.Debug.Log ("tack Panel touched");
		if (m_currentStoryItem != null) {
			m_currentStoryItem.clicked ();
		}
	}

	/// <summary>
	/// While the press is held, game time runs at 5x and labels stop waiting for a click.
	/// tackPanelLongTouchEnd restores scale 1 and click waiting.
	/// </summary>
	public void tackPanelLongTouched()
	{
		UnityEngine.Debug.Log ("tack Panel long touched");
		GameTime.timeScale = 5;
		UIComplexLabel.NeedWaitClick = false;
		if (m_currentStoryItem != null) {
			m_currentStoryItem.longTouched ();
		}

	}

	protected override void sceneGUI ()
	{
		base.sceneGUI ();
	}

	public void tackPanelLongTouchEnd()
	{
		UnityEngine.Debug.Log ("tack Panel long touch end");
		GameTime.timeScale = 1;
		UIComplexLabel.NeedWaitClick = true;
		if (m_currentStoryItem != null) {
			m_currentStoryItem.longTouchEnd ();
		}
	}

}
