/*
 * Scale-by effect. initData reads three numbers from a "scale" string, and createUIEffect passes
 * them with the duration to an AcScaleBy.
 */
using UnityEngine;
using LitJson;
using System.Globalization;


public class storyScaleByEffect : storyTimeEffect
{
	protected float m_x;
	protected float m_y;
	protected float m_z;
	public storyScaleByEffect()
	{
		m_type = EffectType.scaleBy;
	}

	public storyScaleByEffect(storyScaleByEffect other):base(other)
	{
		m_x = other.ScaleX;
		m_y = other.ScaleY;
		m_z = other.ScaleZ;
	}


	public float ScaleX {
		get { return m_x;}
	}
	public float ScaleY
	{
		get { return m_y;}
	}
	public float ScaleZ 
	{
		get { return m_z;}
	}

	public override storyBaseEffect clone ()
	{
		return new storyScaleByEffect(this);
	}

	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		string scale = (string)jsData["scale"];
		string[] scales = scale.Split(',');
		// "scale" must hold "x,y,z", for example "2,2,1" doubles x and y. The values are used as
		// parsed, with no keepSize conversion. Fewer than three parts throws, and extra parts are
		// ignored.
		m_x = float.Parse(scales[0], CultureInfo.InvariantCulture);
		m_y = float.Parse(scales[1], CultureInfo.InvariantCulture);
		m_z = float.Parse(scales[2], CultureInfo.InvariantCulture);
	}

	public override AcAction createUIEffect ()
	{
		return new AcScaleBy(DurationTime, ScaleX, ScaleY, ScaleZ);
	}
}
