/*
 * A UI Text label that either shows its string at once or reveals it character by character over
 * time. setString and addString store the full string; in reveal mode they set a total duration of
 * length times a per-character delay. updateItem then adds game time each frame and shows the
 * proportional prefix. A story config value can override the delay at start. initString applies a
 * whole story item, while resetString applies only the fields flagged as changed.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Globalization;

public class UILebel : UIBaseItem
{
    Text _text;
    protected float m_showDuration;
    protected float m_showDetale;
    protected bool m_showOneByOne;
    protected string m_string = "";

    protected float m_labelDelay = 0.15f;

    protected Color m_color = Color.black;

    public override UIType uiType { get { return UIType.label; } }
    public bool showOneByOne { get { return m_showOneByOne; } set { m_showOneByOne = value; } }

    protected UnityEngine.UI.Text m_Text
    {
        get
        {
            // The Text component is looked up once and cached.
            if (_text == null)
            {
                _text = gameObject.GetComponent<UnityEngine.UI.Text>();
            }
            return _text;
        }
    }
    public string getString()
    {
        return m_string;
    }
    public virtual void setString(string s)
    {
        m_string = s;
        if (m_showOneByOne)
        {
            // Reveal restarts from empty: 10 characters at the default 0.15 s delay take 1.5 s.
            m_showDuration = s.Length * m_labelDelay;
            m_showDetale = 0;
            m_Text.text = "";
        }
        else
        {
            m_Text.text = s;
        }
    }
    public virtual void addString(string s)
    {
        m_string += s;
        if (m_showOneByOne)
        {
            m_showDuration = m_string.Length * m_labelDelay;
            // Elapsed time is set to the time the already visible prefix would take, so appended
            // text continues the reveal instead of restarting. With 4 of 10 characters shown at
            // 0.15 s, reveal resumes at 0.6 of 1.5 s.
            m_showDetale = m_Text.text.Length * m_labelDelay;
        }
        else
        {
            m_Text.text = m_string;
        }
    }
    public void setMultipleLine(bool b)
    {
        if (b)
        {
            m_Text.horizontalOverflow = HorizontalWrapMode.Wrap;
        }
        else
        {
            m_Text.horizontalOverflow = HorizontalWrapMode.Overflow;
        }
    }
    public void setFontSize(int s)
    {
        m_Text.fontSize = s;
    }
    public void setFontStyle(FontStyle s)
    {
        m_Text.fontStyle = s;
    }
    public void setTextAlignment(TextAnchor a)
    {
        m_Text.alignment = a;
    }
    public void setTextColor(Color c)
    {
        m_color = c;
        // Shown alpha is the stored color alpha times the item alpha m_alpha, so either can fade
        // the label; setAlpha recomputes it the same way.
        m_Text.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_alpha);
    }
    protected override void startItem()
    {
        base.startItem();
        string ds = lgameDatas.Instance.getStoryConfig("textOneByOneDelay");
        if (ds != null && ds.Length > 0)
        {
            // Invariant culture reads the decimal point the same on any system locale; a value
            // that cannot be parsed throws.
            m_labelDelay = float.Parse(ds, CultureInfo.InvariantCulture);
        }
    }
    protected override void updateItem()
    {
        base.updateItem();
        if (m_showOneByOne)
        {
            if (m_showDetale < m_showDuration)
            {
                m_showDetale += GameTime.deltaTime;
                // Visible count is the fraction of elapsed time times length, floored and clamped
                // so it stays within 0 and the string length.
                m_Text.text = m_string.Substring(0, Mathf.Max(0, Mathf.Min(m_string.Length, (int)Mathf.Floor(m_string.Length * m_showDetale / m_showDuration))));
                if (m_showDetale >= m_showDuration)
                {
                    m_Text.text = m_string;
                }
            }
        }
    }
    public override void setAlpha(float a)
    {
        base.setAlpha(a);
        m_Text.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_alpha);
    }
    public override float getAlpha()
    {
        // Returns the alpha actually on the Text, which already includes the color's own alpha
        // factor, not m_alpha alone.
        return m_Text.color.a;
    }
    public void initString(storyShowStringItem item)
    {
        initBaseItem(item);
        setTextAlignment(item.alignment);
        setFontSize(item.fontSize);
        setFontStyle(item.fontStyle);
        setTextColor(item.fontColor);
        setMultipleLine(item.multipleLine);
        // A showType of "0" turns the reveal off; any other value turns it on.
        if (item.showType == "0")
        {
            showOneByOne = false;
        }
        else
        {
            showOneByOne = true;
        }
        setString(item.text);
    }
    public void resetString(storySetStringItem item)
    {
        resetItem(item);
        if (item.alignmentChanged)
        {
            setTextAlignment(item.alignment);
        }
        if (item.fontSizeChanged)
        {
            setFontSize(item.fontSize);
        }
        if (item.fontStyleChanged)
        {
            setFontStyle(item.fontStyle);
        }
        if (item.fontColorChanged)
        {
            setTextColor(item.fontColor);
        }
        if (item.multipleLineChanged)
        {
            setMultipleLine(item.multipleLine);
        }
        if (item.showTypeChanged)
        {
            if (item.showType == "0")
            {
                showOneByOne = false;
            }
            else
            {
                showOneByOne = true;
            }
        }
        // Text is applied last, so a showType change in the same item decides whether the new text
        // is revealed or shown at once.
        if (item.textChanged)
        {
            setString(item.text);
        }
    }
}
