using UnityEngine;

public class GameTime : MonoBehaviour {
	// timescale小于1表示游戏时间变慢，大于1表示游戏时间变快
	public static float timeScale = 1.0f;					// time scale of some components
	/// <summary>
	/// Scaled per-frame time used by all item effects; with timeScale 0 every effect freezes,
	/// negative values run them backwards.
	/// </summary>
	public static float deltaTime {
		get{
			return Time.deltaTime * timeScale;
		}
	}
}
