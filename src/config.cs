/*
 * Names the steps of a game scene's run: fade in, play, fade out and finished.
 */
using UnityEngine;

public class config {

	public enum gameSceneStep
	{
		fadeIn,
		game,
		fadeOut,
		finished
	};
}
