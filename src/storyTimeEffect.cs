/*
 * Adds a duration to the base effect for every timed subclass. initData reads "time", the copy
 * constructor carries it over, and subclasses read it through DurationTime.
 */
using UnityEngine;
using LitJson;
using System.Globalization;
public class storyTimeEffect : storyBaseEffect
{
	protected float m_time;

	public storyTimeEffect ()
	{
		m_type = EffectType.none;
		m_time = 0;
	}

	public storyTimeEffect (storyTimeEffect other) : base(other)
	{
		m_time = other.DurationTime;
	}
	public float DurationTime {
		get {return m_time;}
	}

	public override storyBaseEffect clone ()
	{
		return new storyTimeEffect (this);
	}

	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		if (litJson.have(jsData, "time"))
		{
			// When "time" is absent the duration stays 0. The invariant culture makes "1.5" parse
			// as 1.5 whatever the device locale.
			m_time = float.Parse((string)jsData["time"], CultureInfo.InvariantCulture);
		}
	}
}
