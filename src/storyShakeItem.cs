/*
 * Reads "level" and "distance" (20 when missing) on top of the delay rules, after a one-second
 * timeout is put in place. isFinished is overridden to return true, so this item never holds up
 * the story however long its timeout is.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

/// <summary>
/// Shakes the screen panels of the listed levels by up to distance.
/// </summary>
public class storyShakeItem : storyDelayItem {
    public string levels = "";
    public float distance = 20;

	public storyShakeItem() {
		m_type = StoryItemType.shake;
	}
	
	public storyShakeItem( storyShakeItem other) : base(other) {
		levels = other.levels;
		distance = other.distance;
	}
	
	public override storyBaseItem clone() {
		return new storyShakeItem(this);
	}
	
	public override void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
        // Set before base.initData so a "timeOut" key in the JSON replaces this one-second value.
        this.setTimeOut(1);
		base.initData(jsData, onlyProcessExitKey);

        levels = litJson.stringValue(jsData, "level", "");
        distance = float.Parse(litJson.stringValue(jsData, "distance", "20"), CultureInfo.InvariantCulture);

    }

    public override bool isFinished() {
        return true;
    }

}
