/*
 * Moves the target's RectTransform anchoredPosition in a straight line from its position at run
 * time to a fixed point, linearly in the time percent.
 */
using UnityEngine;

public class AcMoveTo : AcTimeAction {
	protected RectTransform m_tragetTransform;
	
	protected float m_startX;
	protected float m_startY;

	protected float m_endX;
	protected float m_endY;
	
	public AcMoveTo(float duration, float x, float y):base(duration){
		m_endX = x;
		m_endY = y;
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_tragetTransform = target.GetComponent<RectTransform>();
		m_startX = m_tragetTransform.anchoredPosition.x;
		m_startY = m_tragetTransform.anchoredPosition.y;
	}
	
	protected override void updateAction(){
		base.updateAction ();
		// At percent 0.5, moving from (0, 0) to (100, 40) gives (50, 20); a repeated loop runs the
		// same path again, since the start is not changed.
		m_tragetTransform.anchoredPosition = new Vector2 (m_startX + m_percent * (m_endX - m_startX), m_startY + m_percent * (m_endY - m_startY));
	}
}
