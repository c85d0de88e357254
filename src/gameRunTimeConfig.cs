/*
 * Holds string settings by key, with the caller's default returned for absent keys, plus a JSON
 * group of game servers stored as given.
 */
using System.Collections.Generic;
using LitJson;

public class gameRunTimeConfig {
	protected static gameRunTimeConfig _instance;

	private Dictionary<string, string> m_configs = new Dictionary<string, string>();
	private JsonData m_gameServerGroup;

	public static gameRunTimeConfig instance {
		get {
			if(_instance == null)
				_instance = new gameRunTimeConfig();
			return _instance;
		}
	}

	public void setConfig(string key, string value) {
		// Setting an existing key replaces its value.
		m_configs[key] = value;
	}

	public string getStringConfig(string key, string d) {
		string value;
		if(m_configs.TryGetValue(key, out value))
			return value;
		return d;
	}

	public void initGameServerGroup(JsonData groups) {
		m_gameServerGroup = groups;
	}
}
