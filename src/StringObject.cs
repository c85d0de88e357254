/*
 * Lays out a string as one CharItem child per character, in centered lines split on newline.
 * createChars first measures every line to size a widths table. It then instantiates a prefab per
 * character, chosen by character class, and records each character's width and each line's total.
 * A second pass positions the characters row by row, using the widest character as the line pitch.
 * Session data supplies font size, type, color and text through initData; without it, a built-in
 * sample string is shown.
 */
using UnityEngine;

public class StringObject : lGameObject
{
    public GameObject char_zh;
    public GameObject char_en_u;
    public GameObject char_en_l;

    public Font[] Fonts;

    protected string m_string;


    public int m_fontType = 0;
    public int m_fontSize = 30;
    public Color m_fontColor = Color.black;

    override public void startObject()
    {
        base.startObject();

        if (m_itemData == null)
        {

            m_string = "测试文本，abcd#￥%！@*QWER!";
            createChars();
        }
    }

    protected override void initData()
    {
        base.initData();
        m_fontSize = ((sessionStringItem)m_itemData).fontSize;
        m_fontType = ((sessionStringItem)m_itemData).fontType;
        m_fontColor = ((sessionStringItem)m_itemData).fontColor;
        setString(((sessionStringItem)m_itemData).text);
    }

    public void setString(string s)
    {
        m_string = s;
        createChars();
    }
    protected void createChars()
    {
        removeAllInerObject();
        if (m_string.Length > 0)
        {
            string[] os = m_string.Split('\n');
            int maxLength = 0;
            int charCount = 0;
            int lineCount = os.Length;
            for (int i = 0; i < lineCount; i++)
            {
                charCount = charCount + os[i].Length;
                if (os[i].Length > maxLength)
                {
                    maxLength = os[i].Length;
                }
            }
            // The extra column at index maxLength holds each line's total width, so even the
            // longest line has room for it.
            float[,] widths = new float[lineCount, maxLength + 1];


            m_inerObject = new Transform[charCount];
            int ti = 0;
            float wi = 0;
            float maxCharWidth = 0;
            for (int j = 0; j < lineCount; j++)
            {
                widths[j, maxLength] = 0;
                string q = os[j];
                char[] c = q.ToCharArray();
                for (int k = 0; k < q.Length; k++)
                {
                    GameObject ta = char_zh;
                    // CJK ideographs in 0x4E00..0x9FCB and the wide characters W, M and @ keep the
                    // char_zh prefab. Lowercase letters use char_en_l, uppercase letters use
                    // char_en_u, and every other character falls back to char_en_l.
                    if (c[k] >= 0x4E00 && c[k] <= 0x9FCB
                        || c[k] == 'W' || c[k] == 'M' || c[k] == '@'
                    )
                    {
                    }
                    else if (c[k] >= 'a' && c[k] <= 'z')
                    {
                        ta = char_en_l;
                    }
                    else if (c[k] >= 'A' && c[k] <= 'Z')
                    {
                        ta = char_en_u;
                    }
                    else if (!(c[k] >= 0x4E00 && c[k] <= 0x9FCB))
                    {
                        ta = char_en_l;
                    }

						m_inerObject[ti] = (Instantiate(ta) as GameObject).transform;
                        m_inerObject[ti].SetParent(m_transhform);
                    
                    m_inerObject[ti].localRotation = Quaternion.Euler(0, 0, 0);
                    m_inerObject[ti].localScale = new Vector3(1, 1, 1);
                    CharItem ct = m_inerObject[ti].GetComponent<CharItem>();
                    ct.setFontSize(m_fontSize);
                    widths[j, k] = ct.getFontWidth();
                    widths[j, maxLength] += widths[j, k];
                    maxCharWidth = Mathf.Max(maxCharWidth, widths[j, k]);
                    ct.setChar(c[k]);
                    ct.setColor(m_fontColor);
                    initInerObject(ct,ti);
                    ti++;
                }
                if (wi < widths[j, maxLength])
                    {
                        wi = widths[j, maxLength];
                    }
            }

            // Line pitch equals the widest character width, and the first row starts half a pitch
            // below the top so rows center vertically. For example, 3 lines at pitch 2 give height
            // 6 and rows at y 2, 0 and -2.
            float hei = maxCharWidth * lineCount;
            float TotalY = hei / 2 - maxCharWidth / 2;
            ti = 0;
            for (int j = 0; j < lineCount; j++)
            {
                charCount = os[j].Length;
                // Each line is centered on its own total width. An empty line places nothing but
                // still takes one row of height.
                float x = -widths[j, maxLength] / 2 + widths[j, 0] / 2;
                for (int k = 0; k < charCount; k++)
                {
                    m_inerObject[ti].localPosition = new Vector3(x, TotalY, 0);
                    if (k < charCount - 1)
                    {
                        x += (widths[j, k] + widths[j, k + 1]) / 2;
                    }

                    ti++;
                }
                TotalY -= maxCharWidth;
            }
        }
    }

}
