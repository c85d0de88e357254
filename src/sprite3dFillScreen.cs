/*
 * At start, centres a renderer in the rectangle AreaHelp gives for its depth and scales it to that
 * rectangle's width, height or both, keeping its z.
 */
using UnityEngine;

public class sprite3dFillScreen : MonoBehaviour {
    public enum scaleType
    {
        WIDTH,
        HEIGHT,
        FILL
    }

    public scaleType type;

	// Use this for initialization
	void Start () {
        Bounds bd = gameObject.GetComponent<Renderer>().bounds;
        Vector3 sz = bd.size;
        Transform p = gameObject.transform;
        Rect r = AreaHelp.Instance.getValiedRect(gameObject.transform.position.z);
        p.position = new Vector3(r.x + r.width / 2, r.y + r.height / 2, p.position.z);
        switch (type)
        {
            case scaleType.WIDTH:
                // A 2-unit-wide sprite in a 10-unit-wide area gets scale 5 on both x and y.
                gameObject.transform.localScale = new Vector3(r.width / sz.x, r.width / sz.x, 1f);
                break;
            case scaleType.HEIGHT:
                gameObject.transform.localScale = new Vector3(r.height/sz.y, r.height / sz.y, 1f);
                break;
            default:
                // FILL scales each axis separately, so the aspect ratio can change.
                gameObject.transform.localScale = new Vector3(r.width / sz.x, r.height / sz.y, 1f);
                break;
        }
    }

    void Update () {
	
	}
}
