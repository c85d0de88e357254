/*
 * UI raycasts hit this element only while IsFocus is true; otherwise they pass through.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class CanvasRaycastFilter : MonoBehaviour,ICanvasRaycastFilter {

	public bool IsFocus = false;
	//实现接口ICanvasRaycastFilter的IsRaycastLocationValid方法
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera){
		return IsFocus;
	}
}
