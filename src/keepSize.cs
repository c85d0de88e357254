/*
 * Scales and pins a UI RectTransform against a fixed design resolution of 640 by 1136, then
 * records its on-screen size and lower-left edge. Start runs once: objects left unscaled and
 * centred return at once; every other object first gets a scale mode and then a screen anchor
 * written to anchoredPosition. The static helpers turn design-space coordinates and sizes into
 * screen units with the same ratios, choosing the height or width ratio per axis.
 */
using UnityEngine;

public class keepSize : MonoBehaviour
{
    /// <summary>
    /// NORMAL leaves the scale alone; WIDTH and HEIGHT scale both axes by one screen ratio;
    /// FILL_SCREEN scales each axis by its own ratio, which can change the aspect.
    /// </summary>
    public enum keepType
    {
        NORMAL,
        WIDTH,
        HEIGHT,
        FILL_SCREEN
    }

    /// <summary>
    /// Screen anchors for the object; NORMAL and MIDDLE_MIDDLE both centre it.
    /// </summary>
    public enum posKeep
    {
        NORMAL,
        LEFT_TOP,
        LEFT_MIDDLE,
        LEFT_BOTTOM,
        MIDDLE_TOP,
        MIDDLE_MIDDLE,
        MIDDLE_BOTTOM,
        RIGHT_TOP,
        RIGHT_MIDDLE,
        RIGHT_BOTTOM        
    }
    
    public keepType m_scaleType = keepType.NORMAL;
    public posKeep m_pos = posKeep.NORMAL;

    /// <summary>
    /// Shared by every keepSize and by callers that place panels in design units; changing these
    /// changes every scale ratio below.
    /// </summary>
    public static float m_designWidth = 640;
    public static float m_designHeight = 1136;

    protected float m_reallyWidth;
    protected float m_reallyHeight;
    /// <summary>
    /// Lower-left corner in pixels from the screen's bottom-left, written only when Start gets past
    /// its early return.
    /// </summary>
    protected float m_left;
    protected float m_bottom;

    //实际宽高
    public float ReallyWidth
    {
        get
        {
            return m_reallyWidth;
        }
    }

    public float ReallyHeight
    {
        get
        {
            return m_reallyHeight;
        }
    }

    //左、下边界
    public float ReallyLeft
    {
        get
        {
            return m_left;
        }
    }

    public float ReallyBottom
    {
        get
        {
            return m_bottom;
        }
    }

    protected void Start()
    {
        // This exit leaves ReallyWidth, ReallyHeight and both edges at zero, so readers of an
        // unscaled, centred object get zeros.
        if (m_scaleType == keepType.NORMAL && (m_pos == posKeep.NORMAL || m_pos == posKeep.MIDDLE_MIDDLE))
            return;
        RectTransform rt = GetComponent<RectTransform>();
        // Requires a RectTransform on this object and an active object named Canvas in the scene.
        RectTransform rtCanvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
        switch(m_scaleType)
        {
            case keepType.WIDTH:
                // On a 1080-pixel-wide screen the ratio is 1080 / 640 = 1.6875 on both axes,
                // keeping the design aspect.
                rt.localScale = new Vector3(Screen.width / m_designWidth, Screen.width / m_designWidth, 1.0f);
                break;
            case keepType.HEIGHT:
                rt.localScale = new Vector3(Screen.height / m_designHeight, Screen.height / m_designHeight, 1.0f);
                break;
            case keepType.FILL_SCREEN:
                rt.localScale = new Vector3(Screen.width / m_designWidth, Screen.height / m_designHeight, 1.0f);
                break;
        }        

        // Real size is the rect size times the scale just applied; a 200-unit-wide rect at 1.6875
        // is 337.5 pixels wide.
        m_reallyWidth = rt.rect.width * rt.localScale.x;
        m_reallyHeight = rt.rect.height * rt.localScale.y;

        //计算位置边界值
        Rect rect = rt.rect;
        Vector2 v = rt.anchoredPosition;
        switch (m_pos)
        {
            case posKeep.LEFT_TOP:
                m_left = 0;
                // Top anchoring puts the bottom at screen height minus object height; a
                // 300-pixel-high object on a 1920-pixel screen gets 1620.
                m_bottom = Screen.height - m_reallyHeight;
                // With anchor and pivot at the centre, shifting by half the screen minus half the
                // object puts the object's edges on the screen's edges.
                rt.anchoredPosition = new Vector2( -Screen.width / 2 + m_reallyWidth / 2, Screen.height / 2 - m_reallyHeight / 2);
                break;
            case posKeep.MIDDLE_TOP:
                m_left = Screen.width / 2 - m_reallyWidth / 2;
                m_bottom = Screen.height - m_reallyHeight;
                rt.anchoredPosition = new Vector2(0, Screen.height / 2 - m_reallyHeight / 2);
                break;
            case posKeep.RIGHT_TOP:
                m_left = Screen.width - m_reallyWidth;
                m_bottom = Screen.height - m_reallyHeight;
                rt.anchoredPosition = new Vector2(Screen.width / 2 - m_reallyWidth / 2, Screen.height / 2 - m_reallyHeight / 2);
                break;
            case posKeep.LEFT_MIDDLE:
                m_left = 0;
                m_bottom = Screen.height / 2 - m_reallyHeight / 2;
                rt.anchoredPosition = new Vector2(-Screen.width / 2 + m_reallyWidth / 2, 0);
                break;
            case posKeep.RIGHT_MIDDLE:
                m_left = Screen.width - m_reallyWidth;
                m_bottom = Screen.height / 2 - m_reallyHeight / 2;
                rt.anchoredPosition = new Vector2(Screen.width / 2 - m_reallyWidth / 2, 0);
                break;
            case posKeep.LEFT_BOTTOM:
                m_left = 0;
                m_bottom = 0;
                rt.anchoredPosition = new Vector2(-Screen.width / 2 + m_reallyWidth / 2, -Screen.height / 2 + m_reallyHeight / 2);
                break;
            case posKeep.MIDDLE_BOTTOM:
                m_left = Screen.width / 2 - m_reallyWidth / 2;
                m_bottom = 0;
                rt.anchoredPosition = new Vector2(0, -Screen.height / 2 + m_reallyHeight / 2);
                break;
            case posKeep.RIGHT_BOTTOM:
                m_left = Screen.width - m_reallyWidth;
                m_bottom = 0;
                rt.anchoredPosition = new Vector2(Screen.width / 2 - m_reallyWidth / 2, -Screen.height / 2 + m_reallyHeight / 2);
                break;
            case posKeep.NORMAL:
            case posKeep.MIDDLE_MIDDLE:
                m_left = Screen.width / 2 - m_reallyWidth / 2;
                m_bottom = Screen.height / 2 - m_reallyHeight / 2;
                rt.anchoredPosition = new Vector2(0,0);
                break;
        }
    }

    //根据让物体做到基于原点的，宽高固定大小（由屏幕缩放）的位置
    public static float screenPoxX(float x)
    {
        // Single-argument overloads default to HEIGHT, so x, y, width and height all use the
        // height ratio and the aspect is kept.
        return screenPoxX(keepType.HEIGHT, x);
    }

    public static float screenPoxX(keepType type, float x)
    {
        float scale = 1.0f;
        // Only HEIGHT picks the height ratio here; WIDTH, NORMAL and FILL_SCREEN all use the width
        // ratio.
        if (type == keepType.HEIGHT)
        {
            scale = Screen.height / m_designHeight;
        }
        else
        {
            scale = Screen.width / m_designWidth;
        }

        // Turns an x measured from the design's left edge into an offset from the centre; on a
        // 1920-high screen the scale is about 1.69, so x = 320 gives -540.8 + 540.8 = 0.
        return -m_designWidth * scale / 2 + x * scale;
    }

    public static float screedPosY(float y)
    {
        return screedPosY(keepType.HEIGHT, y);
    }

    public static float screedPosY(keepType type, float y)
    {
        float scale = 1.0f;
        // Mirror of the x rule: only WIDTH picks the width ratio, every other type uses the height
        // ratio.
        if (type == keepType.WIDTH)
        {
            scale = Screen.width / m_designWidth;
        }
        else
        {
            scale = Screen.height / m_designHeight;
        }

        return -m_designHeight * scale / 2 + y * scale;
    }

    public static float screedWidth(float w)
    {
        return screedWidth(keepType.HEIGHT, w);
    }

    public static float screedWidth(keepType type, float w)
    {
        float scale = 1.0f;
        if (type == keepType.HEIGHT)
        {
            scale = Screen.height / m_designHeight;
        }
        else
        {
            scale = Screen.width / m_designWidth;
        }

        // Sizes are only scaled, with no centre offset.
        return w * scale;
    }

    public static float screenHeight(float h)
    {
        return screenHeight(keepType.HEIGHT, h);
    }

    public static float screenHeight(keepType type, float h)
    {
        float scale = 1.0f;
        // Same choice as screedPosY: only WIDTH uses the width ratio.
        if (type == keepType.WIDTH)
        {
            scale = Screen.width / m_designWidth;
        }
        else
        {
            scale = Screen.height / m_designHeight;
        }

        return h * scale;
    }


    protected void Update()
    {

    }
}
