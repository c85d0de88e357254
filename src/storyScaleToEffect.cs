/*
 * Scale-to variant that keeps the scale-by parsing of "time" and "scale". It changes only the type
 * tag and builds an AcScaleTo from the same three values.
 */
using UnityEngine;
using LitJson;
public class storyScaleToEffect : storyScaleByEffect
{
	public storyScaleToEffect()
	{
		m_type = EffectType.scaleTo;
	}
	
	public storyScaleToEffect(storyScaleToEffect other):base(other)
	{
	}
	
	public override storyBaseEffect clone ()
	{
		return new storyScaleToEffect(this);
	}
	
	
	public override AcAction createUIEffect ()
	{
		return new AcScaleTo( DurationTime, ScaleX, ScaleY, ScaleZ);
	}
	
	
}
