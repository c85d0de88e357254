/*
 * Holds the game's fixed settings as a lazily created singleton. The first read of instance runs
 * the constructor, which parses the config JSON from StreamingAssets and copies each key, using a
 * default when the key is absent. Every property is read-only except ResVersion, which is not read
 * from the file.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// The game's settings, read once from StreamingAssets/unityGameConfig.json; ResVersion is set by update_logic.
/// </summary>
public class unityGameConfig {
	protected static unityGameConfig _instance;

	private string m_channel;
	private string m_appVersion;
	/// <summary>
	/// Starts at 0 and changes only through the ResVersion setter.
	/// </summary>
	private int m_resVersion;
	private string m_baseUrl;
	private bool m_update;
	private string m_resType;

	public static unityGameConfig instance {
		get {
			if(_instance == null)
				_instance = new unityGameConfig();
			return _instance;
		}
	}

	protected unityGameConfig() {
		JsonData json = litJson.getJson(FileUtil.instance.readStreamingAssetsData("unityGameConfig.json"));
		m_channel = litJson.stringValue(json, "Channel", string.Empty);
		m_appVersion = litJson.stringValue(json, "AppVersion", string.Empty);
		m_baseUrl = litJson.stringValue(json, "BaseUrl", string.Empty);
		// Any nonzero integer turns Update on; an absent key means off.
		m_update = litJson.intValue(json, "Update", 0) != 0;
		m_resType = litJson.stringValue(json, "ResType", string.Empty);
	}

	public string Channel {
		get { return m_channel; }
	}

	public string AppVersion {
		get { return m_appVersion; }
	}

	public int ResVersion {
		get { return m_resVersion; }
		set { m_resVersion = value; }
	}

	public string BaseUrl {
		get { return m_baseUrl; }
	}

	public bool Update {
		get { return m_update; }
	}

	public string ResType {
		get { return m_resType; }
	}
}
