/*
 * Move-by effect. initData reads a "pos" string of the form "x,y", converts both numbers through
 * keepSize, and createUIEffect passes them with the duration to an AcMoveBy.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

public class storyMoveByEffect : storyTimeEffect
{
	protected float m_posX;
	protected float m_posY;
	public storyMoveByEffect()
	{
		m_type = EffectType.moveBy;
	}

	public storyMoveByEffect(storyMoveByEffect other):base(other)
	{
		m_posX = other.PosX;
		m_posY = other.PosY;
	}

	public float PosX {
		get {return m_posX;}
	}

	public float PosY 
	{
		get { return m_posY;}
	}

	public override storyBaseEffect clone ()
	{
		return new storyMoveByEffect(this);
	}

	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		string pos = (string)jsData["pos"];
		string[] poses = pos.Split(',');
		// Uses keepSize.screedWidth and keepSize.screenHeight, whereas storyMoveToEffect uses
		// screenPoxX and screedPosY. With "10,20", 10 and 20 are parsed and then converted. A
		// string with one part throws, and parts after the second are ignored.
		m_posX = keepSize.screedWidth(float.Parse(poses[0], CultureInfo.InvariantCulture));
		m_posY = keepSize.screenHeight(float.Parse(poses[1], CultureInfo.InvariantCulture));
	}

	public override AcAction createUIEffect ()
	{
		return new AcMoveBy(DurationTime, PosX, PosY);
	}

}
