/*
 * Fades the target's UIBaseItem alpha from its value at run time to a fixed alpha; going from 1
 * toward 0, the alpha at percent 0.25 is 0.75.
 */
using UnityEngine;

/// <summary>
/// canvas使用此方法
/// </summary>
public class AcFadeTo : AcTimeAction {
	protected float m_start;
	protected float m_end;
	
	public AcFadeTo(float duration, float a):base(duration){
		m_end = a;
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_start = m_item.getAlpha ();
	}

	protected override void updateAction(){
		base.updateAction ();
		m_item.setAlpha(m_start + m_percent * (m_end - m_start));
	}
}
