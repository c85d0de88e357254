/*
 * Turns the target's RectTransform from its local Euler angles at run time to fixed Euler angles,
 * interpolating each axis linearly in the time percent.
 */
using UnityEngine;

public class AcRotateTo : AcTimeAction {
	protected RectTransform m_tragetTransform;
	
	protected float m_startX;
	protected float m_startY;
	protected float m_startZ;
	
	protected float m_endX;
	protected float m_endY;
	protected float m_endZ;
	
	public AcRotateTo(float duration, float x, float y, float z):base(duration){
		m_endX = x;
		m_endY = y;
		m_endZ = z;
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_tragetTransform = target.GetComponent<RectTransform>();
		// localEulerAngles reports each angle in the range 0 to 360, so an object set to -30 reads
		// as 330, and turning it to 0 sweeps from 330 down to 0.
		m_startX = m_tragetTransform.localEulerAngles.x;
		m_startY = m_tragetTransform.localEulerAngles.y;
		m_startZ = m_tragetTransform.localEulerAngles.z;
	}
	
	protected override void updateAction(){
		base.updateAction ();
		m_tragetTransform.localRotation = Quaternion.Euler (m_startX + m_percent * (m_endX - m_startX), m_startY + m_percent * (m_endY - m_startY), m_startZ + m_percent * (m_endZ - m_startZ));
	}
}
