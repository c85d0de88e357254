/*
 * Root of the story effect hierarchy. Each subclass sets its EffectType tag in its constructor,
 * fills itself from JSON in initData, and copies itself through clone and the copy constructor.
 * createUIEffect builds the runtime AcAction, and the base version returns null.
 */
using UnityEngine;
using LitJson;

public class storyBaseEffect
{
	public enum EffectType
	{
		none		= 0,
		moveTo 		= 1,
		moveBy 		= 2,
		rotateTo 	= 3,
		rotateBy 	= 4,
		scaleTo 	= 5,
		scaleBy 	= 6,
		fadeTo 		= 7,
		fadeBy 		= 8,
		delay 		= 9,
		queue 		= 10,
		audio 		= 11,
	}

	protected EffectType m_type;
	/// <summary>
	/// Stays 1 when the JSON has no "repeat" key.
	/// </summary>
	protected int m_repeat = 1;

	public storyBaseEffect ()
	{
	}

	public storyBaseEffect(storyBaseEffect other)
	{
		m_type = other.effectType;
		m_repeat = other.Repeat;
	}

	public EffectType effectType
	{
		get { return m_type;}
	}

	public int Repeat
	{
		get { return m_repeat;}
	}

	public virtual storyBaseEffect clone ()
	{
		return new storyBaseEffect(this);
	}

	public virtual void initData(JsonData jsData)
	{
		if (litJson.have(jsData, "repeat"))
		{
			// The value is cast to string before int.Parse, so repeat must be stored as a JSON
			// string such as "3".
			m_repeat = int.Parse((string)jsData["repeat"]);
		}
	}

	public virtual AcAction createUIEffect()
	{
		return null;
	}
}
