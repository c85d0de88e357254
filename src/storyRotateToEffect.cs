/*
 * Rotate-to variant that keeps the rotate-by parsing of "time" and "rotation". It changes only the
 * type tag and builds an AcRotateTo from the same three values.
 */
using UnityEngine;
using LitJson;
public class storyRotateToEffect : storyRotateByEffect
{
	public storyRotateToEffect()
	{
		m_type = EffectType.rotateTo;
	}

	public storyRotateToEffect(storyRotateToEffect other):base(other)
	{
	}

	public override storyBaseEffect clone ()
	{
		return new storyRotateToEffect(this);
	}

	public override AcAction createUIEffect ()
	{
		return new AcRotateTo( DurationTime, RotateX, RotateY, RotateZ);
	}


}
