/*
 * Delay step that only waits. It reads nothing beyond the inherited "time" and "repeat" keys, and
 * createUIEffect builds an AcDelayTime from DurationTime alone.
 */
using UnityEngine;
using LitJson;


public class storyDelayEffect : storyTimeEffect
{
	
	public storyDelayEffect()
	{
		m_type = EffectType.delay;
	}
	
	public storyDelayEffect(storyDelayEffect other):base(other)
	{
	}
	
	public override storyBaseEffect clone ()
	{
		return new storyDelayEffect(this);
	}
	
	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
	}
	
	public override AcAction createUIEffect ()
	{
		return new AcDelayTime(DurationTime);
	}
}
