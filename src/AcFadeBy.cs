/*
 * Fades the target's UIBaseItem alpha by a relative amount over the duration, starting from the
 * alpha read when the action is run.
 */
using UnityEngine;


/// <summary>
/// canvas使用此方法
/// </summary>
public class AcFadeBy : AcTimeAction {
	protected float m_start;
	protected float m_end;

	public AcFadeBy(float duration, float a):base(duration){
		m_end = a;
	}

	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_start = m_item.getAlpha ();
	}

	protected override void onRepeat(){
		base.onRepeat ();
		// Each loop starts where the last one ended: from 0.2 with a = 0.5, loop one goes to 0.7
		// and loop two runs from 0.7 to 1.2.
		m_start = m_start + m_end;
		m_item.setAlpha(m_start);
	}
	
	protected override void updateAction(){
		base.updateAction ();
		m_item.setAlpha(m_start + m_percent * m_end);
	}
}
