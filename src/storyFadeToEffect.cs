/*
 * Fade-to variant that reuses the fade-by parsing of "time" and "alpha" unchanged. It differs only
 * in its type tag and in building an AcFadeTo.
 */
using UnityEngine;

public class storyFadeToEffect : storyFadeByEffect
{

	public storyFadeToEffect ()
	{
		m_type = EffectType.fadeTo;
	}

	public storyFadeToEffect (storyFadeToEffect other) : base(other)
	{
	}

	public override storyBaseEffect clone ()
	{
		return new storyFadeToEffect(this);
	}
	
	public override AcAction createUIEffect ()
	{
		return new AcFadeTo(DurationTime, Alpha);
	}
}
