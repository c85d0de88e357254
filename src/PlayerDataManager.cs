/*
 * Static wrappers over Unity PlayerPrefs that read, write and delete int, float and string values
 * by key; each getter returns the supplied default when the key is absent.
 */
using UnityEngine;

public class PlayerDataManager  {

	public static void removeData(string name = ""){
		// An empty name wipes every stored key.
		if (name.Length == 0)
			PlayerPrefs.DeleteAll ();
		else if (PlayerPrefs.HasKey (name))
			PlayerPrefs.DeleteKey (name);
	}
	public static int getIntData(string name, int d = 0){
		return PlayerPrefs.GetInt (name, d);
	}

	public static float getFloatData (string name, float d = 0) {
		return PlayerPrefs.GetFloat (name, d);
	}

	public static string getStringData (string name, string d = "") {
		return PlayerPrefs.GetString (name, d);
	}

	public static void setData (string name, int date) {
		PlayerPrefs.SetInt (name, date);
	}

	public static void setData (string name, float date) {
		PlayerPrefs.SetFloat (name, date);
	}

	public static void setData (string name, string date) {
		PlayerPrefs.SetString (name, date);
	}


}
