using UnityEngine;

/// <summary>
/// UI layers, bottom to top; a story item's depth is one of their numbers.
/// </summary>
public class LayerSettings {

	public enum GameLayerType
	{
		background,
		game,
		ui,
		message
	};
}
