/*
 * Turns the text of a session file into a storyData or a sesstionNormalData, chosen by its
 * "uiType". createSessionData parses the JSON and hands it to the matching builder. A parse
 * failure, an unknown type or any exception thrown while building becomes a logged null result.
 * The story builder makes one story item per entry by its "type". The normal builder reads the
 * level settings, targets and items with their effects, converting design-unit positions through
 * AreaHelp. Entries of an unknown type are logged and skipped rather than failing the file.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads a session file (JSON) into its sessionData: a story or a normal level, by "uiType".
/// </summary>
public class sessionDescription {

	protected static sessionDescription _instance;

	public static sessionDescription instance() {
		if (_instance == null)
			_instance = new sessionDescription();
		return _instance;
	}

	/// <summary>
	/// Returns null when the data can't be read; with check the reason is also shown in a message box.
	/// </summary>
	public sessionData createSessionData(string data, string name, bool check) {
		// A null parse result goes straight to failed with a fixed reason.
		JsonData jsData = litJson.getJson(data);
		if (jsData == null)
			return failed("json parse failed", name, check);
		// Read outside the try; any value other than "story" or "normal" falls through to the
		// unknown-type result below.
		string uiType = litJson.stringValue(jsData, "uiType");
		// a malformed value (a bad number, a missing part) makes the file unreadable
		try {
			if (uiType == "story")
				return createStoryData(jsData);
			if (uiType == "normal")
				return createNormalData(jsData);
		} catch (System.Exception e) {
			// Exceptions from either builder end here, such as a FormatException from floatList or
			// an index error from a short comma list, so a half-built object is never returned.
			return failed(e.Message, name, check);
		}
		return failed("unknown uiType:" + uiType, name, check);
	}

	/// <summary>
	/// Always logs the file name and reason; the message box is shown only when check is set. It
	/// returns null, so callers can return its result directly.
	/// </summary>
	protected sessionData failed(string reason, string name, bool check) {
		string s = "file:" + name + "\n" + reason;
		Debug.LogError(s);
		if (check)
			lgameManager.instance().showMessageBox(s);
		return null;
	}

	protected storyData createStoryData(JsonData jsData) {
		storyData sData = new storyData();
		sData.storyBgMusic = litJson.stringValue(jsData, "storyBgMusic", string.Empty);
		sData.gameBgImage = litJson.stringValue(jsData, "gameBgImage", string.Empty);
		// A fade flag is on only when the value is exactly 1. An absent key counts as 1, so fades
		// are on unless the file turns them off.
		sData.sceneFadeIn = litJson.intValue(jsData, "sceneFadeIn", 1) == 1;
		sData.sceneFadeInTime = litJson.flatValue(jsData, "sceneFadeInTime", 1.0f);
		sData.sceneFadeOut = litJson.intValue(jsData, "sceneFadeOut", 1) == 1;
		sData.sceneFadeOutTime = litJson.flatValue(jsData, "sceneFadeOutTime", 1.0f);

		sData.storyItemCount = 0;
		if (!litJson.have(jsData, "items")) {
			sData.m_StoryItems = new storyBaseItem[0];
			return sData;
		}
		JsonData items = jsData["items"];
		// The array is sized to every entry but filled from the front, so only the first
		// storyItemCount slots are set. Five entries with one unknown type give a count of 4 and a
		// null in slot 4.
		sData.m_StoryItems = new storyBaseItem[items.Count];
		for (int i = 0; i < items.Count; i++) {
			storyBaseItem item = createStoryItem(items[i]);
			// an unknown type is skipped
			if (item == null)
				continue;
			sData.m_StoryItems[sData.storyItemCount++] = item;
		}
		return sData;
	}

	protected storyBaseItem createStoryItem(JsonData jsData) {
		storyBaseItem item = null;
		switch (litJson.stringValue(jsData, "type")) {
		case "show_image": item = new storyShowImageItem(); break;
		case "set_image": item = new storySetImageItem(); break;
		case "show_string": item = new storyShowStringItem(); break;
		case "set_string": item = new storySetStringItem(); break;
		case "visible": item = new storyVisibleItem(); break;
		case "delete": item = new storyDeleteItem(); break;
		case "effect_activity": item = new storyActiveEffectItem(); break;
		case "remove_effect": item = new storyRemoveEffectItem(); break;
		case "add_effect": item = new storyAddEffectItem(); break;
		case "click": item = new storyClickItem(); break;
		case "delay": item = new storyDelayItem(); break;
		case "music": item = new storyMusicItem(); break;
		case "shake": item = new storyShakeItem(); break;
		default:
			Debug.Log("unknown story item type:" + litJson.stringValue(jsData, "type"));
			return null;
		}
		// The second argument is true only for set_image and set_string items.
		item.initData(jsData, item.ItemType == storyBaseItem.StoryItemType.set_image || item.ItemType == storyBaseItem.StoryItemType.set_string);
		return item;
	}

	/// <summary>
	/// Returns null for an unknown type.
	/// </summary>
	public storyBaseEffect createStoryEffect(JsonData jsData) {
		storyBaseEffect effect = null;
		switch (litJson.stringValue(jsData, "type")) {
		case "moveTo": effect = new storyMoveToEffect(); break;
		case "moveBy": effect = new storyMoveByEffect(); break;
		case "rotateTo": effect = new storyRotateToEffect(); break;
		case "rotateBy": effect = new storyRotateByEffect(); break;
		case "scaleTo": effect = new storyScaleToEffect(); break;
		case "scaleBy": effect = new storyScaleByEffect(); break;
		case "fadeTo": effect = new storyFadeToEffect(); break;
		case "fadeBy": effect = new storyFadeByEffect(); break;
		case "delay": effect = new storyDelayEffect(); break;
		case "queue": effect = new storyQueueEffect(); break;
		case "audio": effect = new storyAudioEffect(); break;
		default:
			Debug.Log("unknown story effect type:" + litJson.stringValue(jsData, "type"));
			return null;
		}
		// Each effect reads its own fields from the same JSON object it was chosen by.
		effect.initData(jsData);
		return effect;
	}

	// normal levels
	protected sesstionNormalData createNormalData(JsonData jsData) {
		sesstionNormalData sData = new sesstionNormalData();
		AreaHelp area = AreaHelp.Instance;
		// Only areaRect is converted from design units; gameAreaOnScreen and controlRect are
		// stored as read. Absent keys keep whatever the new sesstionNormalData starts with.
		if (litJson.have(jsData, "areaRect")) {
			Rect r = rectValue(jsData, "areaRect");
			sData.areaRect = new Rect(area.gameAreaX(r.x), area.gameAreaY(r.y), area.gameAreaWidth(r.width), area.gameAreaHeight(r.height));
		}
		if (litJson.have(jsData, "gameAreaOnScreen"))
			sData.gameAreaOnScreen = rectValue(jsData, "gameAreaOnScreen");
		if (litJson.have(jsData, "controlRect"))
			sData.controlRect = rectValue(jsData, "controlRect");
		// Without startX or startY, the player starts at the middle of the design area, converted
		// like any other position.
		sData.startX = area.gameAreaX(litJson.flatValue(jsData, "startX", keepSize.m_designWidth / 2));
		sData.startY = area.gameAreaY(litJson.flatValue(jsData, "startY", keepSize.m_designHeight / 2));
		// These four fall back to the values already in the new sesstionNormalData.
		sData.title = litJson.stringValue(jsData, "title", sData.title);
		sData.icon = litJson.stringValue(jsData, "icon", sData.icon);
		sData.playerImageName = litJson.stringValue(jsData, "playerImageName", sData.playerImageName);
		sData.moveSpeed = litJson.flatValue(jsData, "moveSpeed", sData.moveSpeed);
		sData.gameBgImage = litJson.stringValue(jsData, "gameBgImage", string.Empty);
		sData.sceneFadeIn = litJson.intValue(jsData, "sceneFadeIn", 1) == 1;
		sData.sceneFadeInTime = litJson.flatValue(jsData, "sceneFadeInTime", 1.0f);
		sData.sceneFadeOut = litJson.intValue(jsData, "sceneFadeOut", 1) == 1;
		sData.sceneFadeOutTime = litJson.flatValue(jsData, "sceneFadeOutTime", 1.0f);
		sData.gameBgMusic = litJson.stringValue(jsData, "gameBgMusic", string.Empty);
		sData.itemTouchDefaultAudio = litJson.stringValue(jsData, "itemTouchDefaultAudio", string.Empty);

		// Targets keep file order, which is the order lgame.sceneUpdate runs them each frame.
		List<sessionTarget> targets = new List<sessionTarget>();
		if (litJson.have(jsData, "target")) {
			JsonData ts = jsData["target"];
			for (int i = 0; i < ts.Count; i++) {
				sessionTarget t = null;
				switch (litJson.stringValue(ts[i], "type")) {
				// Each recognised type ORs its bit into haveTargetFlag, so two targets of one type
				// leave a single bit set.
				case "time_out": t = new sessionTimeOutTarget(); sData.haveTargetFlag |= (int)sesstionNormalData.haveTargetType.TimeOut; break;
				case "out_area": t = new sessionOutAreaTarget(); sData.haveTargetFlag |= (int)sesstionNormalData.haveTargetType.AreaCheck; break;
				case "check_index": t = new sessionIndexTarget(); sData.haveTargetFlag |= (int)sesstionNormalData.haveTargetType.IndexCheck; break;
				default:
					Debug.Log("unknown target type:" + litJson.stringValue(ts[i], "type"));
					// continue skips both initTarget and the Add for an unknown type.
					continue;
				}
				t.initTarget(ts[i]);
				targets.Add(t);
			}
		}
		// target is always an array, empty when the key is absent or no entry is recognised.
		sData.target = targets.ToArray();

		List<sessionItem> items = new List<sessionItem>();
		if (litJson.have(jsData, "data")) {
			JsonData ds = jsData["data"];
			for (int i = 0; i < ds.Count; i++) {
				sessionItem item = createNormalItem(ds[i]);
				if (item != null)
					items.Add(item);
			}
		}
		sData.data = items.ToArray();
		return sData;
	}

	/// <summary>
	/// Positions are design units, turned into world units; alpha and colours are 0-255.
	/// </summary>
	protected sessionItem createNormalItem(JsonData jsData) {
		sessionItem item = null;
		switch (litJson.stringValue(jsData, "type")) {
		case "stringItem":
			sessionStringItem sItem = new sessionStringItem();
			sItem.text = litJson.stringValue(jsData, "text", string.Empty);
			sItem.fontType = litJson.intValue(jsData, "fontType", 0);
			sItem.fontSize = litJson.intValue(jsData, "fontSize", 30);
			if (litJson.have(jsData, "fontColor")) {
				// Needs four values r,g,b,a on a 0-255 scale: "255,128,0,255" gives (1, 0.502, 0,
				// 1). Fewer values throw an index error.
				float[] c = floatList((string)jsData["fontColor"]);
				sItem.fontColor = new Color(c[0] / 255, c[1] / 255, c[2] / 255, c[3] / 255);
			}
			item = sItem;
			break;
		case "imageItem":
			sessionImageItem iItem = new sessionImageItem();
			iItem.image = litJson.stringValue(jsData, "image", string.Empty);
			iItem.width = litJson.flatValue(jsData, "width", 100);
			iItem.height = litJson.flatValue(jsData, "height", 100);
			item = iItem;
			break;
		default:
			Debug.Log("unknown item type:" + litJson.stringValue(jsData, "type"));
			return null;
		}
		// Fields shared by both item kinds are read after the switch, so an unknown type never
		// reaches them.
		item.id = litJson.stringValue(jsData, "id", item.id);
		item.posX = AreaHelp.Instance.gameAreaX(litJson.flatValue(jsData, "posX", keepSize.m_designWidth / 2));
		item.posY = AreaHelp.Instance.gameAreaY(litJson.flatValue(jsData, "posY", keepSize.m_designHeight / 2));
		item.r = vectorValue(jsData, "r", Vector3.zero);
		item.s = vectorValue(jsData, "s", Vector3.one);
		// Stored on a 0-1 scale: 255 gives 1 and 51 gives 0.2.
		item.alpha = litJson.flatValue(jsData, "alpha", 255) / 255;
		if (litJson.have(jsData, "touchResult")) {
			// The value is "result" or "result,argument". The first part goes through
			// sessionTarget.getResult, and the second, if present, becomes touchResultArgv;
			// further parts are ignored. Without the key, both keep their initial values.
			string[] ss = ((string)jsData["touchResult"]).Split(',');
			item.touchResult = sessionTarget.getResult(ss[0]);
			if (ss.Length > 1)
				item.touchResultArgv = ss[1];
		}
		item.touchAudio = litJson.stringValue(jsData, "touchAudio", string.Empty);
		// Both effect lists use the same parser under different keys, and each is an empty array
		// when its key is absent.
		item.effects = createItemEffects(jsData, "effects");
		item.inerEffects = createItemEffects(jsData, "inerEffects");
		return item;
	}

	protected itemEffect[] createItemEffects(JsonData jsData, string key) {
		List<itemEffect> effects = new List<itemEffect>();
		if (litJson.have(jsData, key)) {
			JsonData es = jsData[key];
			for (int i = 0; i < es.Count; i++) {
				JsonData e = es[i];
				itemEffect ef = new itemEffect();
				// The type name is mapped to the enum by itemEffect.getEffectType. Each kind reads
				// different fields, some passed on as raw strings and some as floats.
				switch (itemEffect.getEffectType(litJson.stringValue(e, "type"))) {
				case itemEffect.EffectType.move:
					ef.initMoveEffect(litJson.stringValue(e, "pos0"), litJson.stringValue(e, "pos1"), litJson.flatValue(e, "time"), litJson.stringValue(e, "recovery"));
					break;
				case itemEffect.EffectType.jump:
					ef.initJumpEffect(litJson.flatValue(e, "duration"), litJson.flatValue(e, "speed"));
					break;
				case itemEffect.EffectType.alpha:
					ef.initAlphaEffect(litJson.stringValue(e, "duration"), litJson.flatValue(e, "speed"));
					break;
				case itemEffect.EffectType.scale:
					ef.initScaleEffect(litJson.stringValue(e, "duration"), litJson.stringValue(e, "speed"));
					break;
				case itemEffect.EffectType.rotation:
					ef.initRotationEffect(litJson.stringValue(e, "speed"));
					break;
				case itemEffect.EffectType.minDistance:
					ef.initMinDistanceEffect(litJson.stringValue(e, "data"));
					break;
				case itemEffect.EffectType.alphaDistance:
					ef.initAlphaDistanceEffect(litJson.stringValue(e, "data"));
					break;
				default:
					Debug.Log("unknown effect type:" + litJson.stringValue(e, "type"));
					// An unknown kind is logged and left out of the array.
					continue;
				}
				effects.Add(ef);
			}
		}
		return effects.ToArray();
	}

	/// <summary>
	/// Splits on commas and parses each part with the invariant culture, so "1.5" reads the same
	/// whatever the system locale. An empty or non-numeric part makes float.Parse throw.
	/// </summary>
	protected float[] floatList(string s) {
		string[] ss = s.Split(',');
		float[] r = new float[ss.Length];
		for (int i = 0; i < ss.Length; i++)
			r[i] = float.Parse(ss[i], CultureInfo.InvariantCulture);
		return r;
	}

	/// <summary>
	/// "x,y,width,height"
	/// </summary>
	protected Rect rectValue(JsonData jsData, string key) {
		// "0,0,640,480" gives a rect at the origin, 640 wide and 480 high; the values are used as
		// given, with no unit conversion.
		float[] r = floatList((string)jsData[key]);
		return new Rect(r[0], r[1], r[2], r[3]);
	}

	/// <summary>
	/// "x,y,z"; d when the key is absent.
	/// </summary>
	protected Vector3 vectorValue(JsonData jsData, string key, Vector3 d) {
		if (!litJson.have(jsData, key))
			return d;
		// A present value needs at least three parts; any extra parts are ignored.
		float[] v = floatList((string)jsData[key]);
		return new Vector3(v[0], v[1], v[2]);
	}
}
