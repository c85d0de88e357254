/*
 * Rotates the target's RectTransform by Euler angles over the duration, relative to the local
 * Euler angles read when run, and writes localRotation each frame; each repeated loop adds the
 * same angles on top.
 */
using UnityEngine;

public class AcRotateBy : AcTimeAction {

	protected RectTransform m_tragetTransform;
	
	protected float m_startX;
	protected float m_startY;
	protected float m_startZ;

	protected float m_endX;
	protected float m_endY;
	protected float m_endZ;
	
	public AcRotateBy(float duration, float x, float y, float z):base(duration){
		m_endX = x;
		m_endY = y;
		m_endZ = z;
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_tragetTransform = target.GetComponent<RectTransform>();
		m_startX = m_tragetTransform.localEulerAngles.x;
		m_startY = m_tragetTransform.localEulerAngles.y;
		m_startZ = m_tragetTransform.localEulerAngles.z;
	}
	
	protected override void onRepeat(){
		base.onRepeat ();
		// Start angles advance once per loop: from z 0 rotating by 90, loop one turns 0 to 90 and
		// loop two turns 90 to 180.
		m_startX = m_startX + m_endX;
		m_startY = m_startY + m_endY;
		m_startZ = m_startZ + m_endZ;
		m_tragetTransform.localRotation = Quaternion.Euler (m_startX, m_startY, m_startZ);
	}
	
	protected override void updateAction(){
		base.updateAction ();
		// Sums above 360 cause no trouble here, because Quaternion.Euler wraps them.
		m_tragetTransform.localRotation = Quaternion.Euler (m_startX + m_percent * m_endX, m_startY + m_percent * m_endY, m_startZ + m_percent * m_endZ);
	}
}
