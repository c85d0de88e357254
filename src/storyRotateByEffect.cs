/*
 * Rotate-by effect. initData reads three numbers from a "rotation" string, and createUIEffect
 * passes them with the duration to an AcRotateBy.
 */
using UnityEngine;
using LitJson;
using System.Globalization;


public class storyRotateByEffect : storyTimeEffect
{
	protected float m_x;
	protected float m_y;
	protected float m_z;
	public storyRotateByEffect()
	{
		m_type = EffectType.rotateBy;
	}

	public storyRotateByEffect(storyRotateByEffect other):base(other)
	{
		m_x = other.RotateX;
		m_y = other.RotateY;
		m_z = other.RotateZ;
	}


	public float RotateX {
		get { return m_x;}
	}
	public float RotateY
	{
		get { return m_y;}
	}
	public float RotateZ 
	{
		get { return m_z;}
	}

	public override storyBaseEffect clone ()
	{
		return new storyRotateByEffect(this);
	}

	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		string rotation = (string)jsData["rotation"];
		string[] rotations = rotation.Split(',');
		// "rotation" must hold "x,y,z", for example "0,0,90" gives z 90. Unlike the move effects,
		// no keepSize conversion is applied. Fewer than three parts throws, and extra parts are
		// ignored.
		m_x = float.Parse(rotations[0], CultureInfo.InvariantCulture);
		m_y = float.Parse(rotations[1], CultureInfo.InvariantCulture);
		m_z = float.Parse(rotations[2], CultureInfo.InvariantCulture);
	}

	public override AcAction createUIEffect ()
	{
		return new AcRotateBy(DurationTime, RotateX, RotateY, RotateZ);
	}
}
