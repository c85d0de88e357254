/*
 * Moves the target's RectTransform anchoredPosition by an offset over the duration, measured from
 * the position read when run; with repeats, each loop adds the offset again.
 */
using UnityEngine;

public class AcMoveBy : AcTimeAction {
	protected RectTransform m_tragetTransform;

	protected float m_startX;
	protected float m_startY;

	protected float m_endX;
	protected float m_endY;
	
	public AcMoveBy(float duration, float x, float y):base(duration){
		m_endX = x;
		m_endY = y;
	}
	
	public override void runWidthTarget(GameObject target){
		base.runWidthTarget (target);
		m_tragetTransform = m_target.GetComponent<RectTransform>();
		m_startX = m_tragetTransform.anchoredPosition.x;
		m_startY = m_tragetTransform.anchoredPosition.y;
	}

	protected override void onRepeat(){
		base.onRepeat ();
		// The start advances by one offset per loop: from x 5 moving by 10, loop one goes 5 to 15
		// and loop two goes 15 to 25.
		m_startX = m_startX + m_endX;
		m_startY = m_startY + m_endY;
		m_tragetTransform.anchoredPosition = new Vector2 (m_startX, m_startY);
	}
	
	protected override void updateAction(){
		base.updateAction ();
		m_tragetTransform.anchoredPosition = new Vector2 (m_startX + m_percent * m_endX, m_startY + m_percent * m_endY);
	}
}
