/*
 * Describes an audio story effect. initData reads the clip name from the "name" key, which
 * defaults to empty, and createUIEffect passes that name and the inherited repeat count to a new
 * AcAudio action.
 */
using UnityEngine;
using LitJson;


public class storyAudioEffect : storyBaseEffect
{
	public string audioName = string.Empty;
	public storyAudioEffect()
	{
		m_type = EffectType.audio;
	}
	
	public storyAudioEffect(storyAudioEffect other):base(other)
	{
		audioName = other.audioName;
	}
	
	public override storyBaseEffect clone ()
	{
		return new storyAudioEffect(this);
	}
	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		audioName = litJson.stringValue(jsData, "name", string.Empty);
	}
	public override AcAction createUIEffect ()
	{
		return new AcAudio(audioName, m_repeat);
	}
}
