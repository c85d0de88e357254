/*
 * Fade-by effect that adds an opacity value to the inherited duration. initData reads "alpha"
 * after the base keys, and createUIEffect hands the duration and opacity to an AcFadeBy.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

public class storyFadeByEffect : storyTimeEffect
{
	protected float m_alpha;

	public storyFadeByEffect ()
	{
		m_type = EffectType.fadeBy;
	}

	public storyFadeByEffect (storyFadeByEffect other) : base(other)
	{
		m_alpha = other.Alpha;
	}

	public float Alpha
	{
		get { return m_alpha;}
	}

	public override storyBaseEffect clone ()
	{
		return new storyFadeByEffect(this);
	}
	
	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		// Converts the string to a fraction by dividing by 255, so "255" gives 1 and "128" gives
		// about 0.502.
		m_alpha =  float.Parse((string)jsData["alpha"], CultureInfo.InvariantCulture) / 0xff;
	}
	public override AcAction createUIEffect ()
	{
		return new AcFadeBy(DurationTime, Alpha);
	}
}
