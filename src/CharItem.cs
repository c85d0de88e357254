/*
 * Holds one character of a StringObject as a TextMesh. It sets its glyph and font size and gives
 * an approximate width for layout. Whenever the color or the control alpha changes, it rebuilds
 * the mesh color from m_color, with alpha multiplied by the control alpha.
 */
using UnityEngine;

public class CharItem : lInerItem {
    public int m_chType;

    override public float ControlAlpha
    {
        get
        {
            return base.ControlAlpha;
        }

        set
        {
            base.ControlAlpha = value;
            if (m_transform != null)
            {
                m_transform.GetComponent<TextMesh>().color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_ControlAlpha);
            }
        }
    }

    protected override void startObject()
    {
        base.startObject();
        if (m_transform != null)
        {
            m_transform.GetComponent<TextMesh>().color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_ControlAlpha);
        }
    }
    public float getFontWidth()
    {
        float size = gameObject.GetComponent<TextMesh>().fontSize;
        // m_chType picks the width ratio: type 0 gives size/10, type 1 gives size*2.3/30, and any
        // other value gives size/15. At font size 30 these come to 3, 2.3 and 2 units.
        if (m_chType == 0)
        {
             return size / 10.0f;
        }
        if (m_chType == 1)
        {
            return size * 2.3f / 30.0f;
        }
        return size / 15.0f;
    }
    override public void setColor(Color c)
    {
        base.setColor(c);
        gameObject.GetComponent<TextMesh>().color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * ControlAlpha);
    }
    public void setFontSize(int s)
    {
        gameObject.GetComponent<TextMesh>().fontSize = s;
    }
    public void setChar(char c)
    {
        gameObject.GetComponent<TextMesh>().text = c + "";
    }
}
