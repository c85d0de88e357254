/*
 * Changes the target's RectTransform localScale by an amount per axis over the duration, added to
 * the scale read when run; with repeats, each loop adds the amount again from where the last loop
 * ended.
 */
using UnityEngine;

public class AcScaleBy : AcTimeAction {

	protected RectTransform m_tragetTransform;
	
	protected float m_startX;
	protected float m_startY;
	protected float m_startZ;

	protected float m_endX;
	protected float m_endY;
	protected float m_endZ;
	
	public AcScaleBy(float duration, float x, float y, float z):base(duration){
		m_endX = x;
		m_endY = y;
		m_endZ = z;
	}
	
	protected override void onRepeat(){
		base.onRepeat ();
		// From a scale of 1 changing by 0.5, loop one goes 1 to 1.5 and loop two goes 1.5 to 2.
		m_startX = m_startX + m_endX;
		m_startY = m_startY + m_endY;
		m_startZ = m_startZ + m_endZ;
		m_tragetTransform.localScale = new Vector3 (m_startX, m_startY, m_startZ);
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_tragetTransform = target.GetComponent<RectTransform>();
		// Start values are set only here, so runWidthTarget must be called before any update.
		m_startX = m_tragetTransform.localScale.x;
		m_startY = m_tragetTransform.localScale.y;
		m_startZ = m_tragetTransform.localScale.z;
	}
	
	protected override void updateAction(){
		base.updateAction ();
		m_tragetTransform.localScale = new Vector3 (m_startX + m_percent * m_endX, m_startY + m_percent * m_endY, m_startZ + m_percent * m_endZ);
	}
}
