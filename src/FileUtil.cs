using UnityEngine;
using System.IO;

public class FileUtil {
	protected static FileUtil _instance;

	public static FileUtil instance {
		get {
			if(_instance == null)
				_instance = new FileUtil();
			return _instance;
		}
	}

	public string writablePath() {
		return Application.persistentDataPath;
	}

	public string pathCat(string a, string b) {
		return Path.Combine(a, b);
	}

	public string getStreamingAssetsPath(string name) {
		return pathCat(Application.streamingAssetsPath, name);
	}

	public string readStreamingAssetsData(string name) {
		return readData(getStreamingAssetsPath(name));
	}

	/// <summary>
	/// An absent file reads as an empty string.
	/// </summary>
	public string readData(string path) {
		if(!File.Exists(path))
			return string.Empty;
		return File.ReadAllText(path);
	}

	/// <summary>
	/// Replaces the file named to when it exists.
	/// </summary>
	public void rename(string folder, string from, string to) {
		File.Move(pathCat(folder, from), pathCat(folder, to), true);
	}
}
