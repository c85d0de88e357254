using UnityEngine;

/// <summary>
/// A story label: after its text is shown whole it waits for a tap while NeedWaitClick is set; a
/// tap during the reveal shows the whole text at once.
/// </summary>
public class UIComplexLabel : UILebel
{
    public static bool NeedWaitClick = true;

    protected bool m_clicked;

    public override UIType uiType { get { return UIType.complexLabel; } }

    public void initAutoLabel()
    {
        showOneByOne = false;
        setString("");
    }

    public override void setString(string s)
    {
        base.setString(s);
        // A new text waits for its own tap.
        m_clicked = false;
    }

    protected bool wholeShown()
    {
        return !m_showOneByOne || m_showDetale >= m_showDuration;
    }

    public void tackPaneClicked()
    {
        if (!wholeShown())
        {
            m_showDetale = m_showDuration;
            m_Text.text = m_string;
        }
        else
        {
            m_clicked = true;
        }
    }

    public void tackPanelLongTouched()
    {
    }

    public void tackPanelLongTouchEnd()
    {
    }

    public bool showFinished()
    {
        return wholeShown() && (!NeedWaitClick || m_clicked);
    }
}
