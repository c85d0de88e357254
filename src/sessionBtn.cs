/*
 * Represents one chapter button in the selection list, showing its number as Chinese numeral text
 * and a lock image when it is locked. change4num spells out a 0–9999 group, and getNoteText splits
 * larger numbers into groups of ten thousand (万) and one hundred million (亿). selected forwards
 * clicks on unlocked buttons to the owning login_panel2.
 */
using UnityEngine;
using UnityEngine.UI;

public class sessionBtn : MonoBehaviour {

    public RectTransform m_lockImage;
    public login_panel2 m_parentPanel;
    public Text m_text;

    private int startIndex;
    private int sessionIndex;
    private bool opened = true;
    private string[] chineseNum = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
    private string[] comb = { "十", "百", "千","万","亿"};
    
    /// <summary>
    /// b is true when a higher group comes first, so a zero thousands digit becomes 零 before lower
    /// digits, and zero digits between non-zero ones give a single 零. Examples: 15 gives 十五 (a
    /// leading ten drops 一), 105 gives 一百零五, 1005 gives 一千零五, and 0 gives an empty string.
    /// </summary>
    private string change4num(bool b, int num)
    {
        string text = string.Empty;
        int qian = num / 1000;
        int bai = (num % 1000) / 100;
        int shi = (num % 100) / 10;
        int ge = num % 10;

        if (qian > 0)
        {
            text = text + chineseNum[qian] + comb[2];
        }
        else if (b)
        {
            if (bai > 0 || shi > 0 || ge > 0)
            {
                text += chineseNum[0];
            }
        }

        if (bai > 0)
        {
            text = text + chineseNum[bai] + comb[1];
        }
        else if (qian > 0)
        {
            if (shi > 0 || ge > 0)
            {
                text += chineseNum[0];
            }
        }

        if (shi > 0)
        {
            if (shi == 1 && text == string.Empty)
            {
                text = comb[0];
            }
            else
            {
                text = text + chineseNum[shi] + comb[0];
            }
           
        }
        else if (bai > 0 && ge > 0)
        {
            text += chineseNum[0];
        }

        if (ge > 0)
        {
            text += chineseNum[ ge];
        }
        
        return text;
    }

    private string getNoteText(int num)
    {
        string text = "第";
        // 12345 is split into 1 and 2345 and gives 第一万二千三百四十五章; numbers of at least 100000000 also
        // add a 亿 group, and the 万 group is skipped when it is zero.
        if(num > 99999999)
        {
            text = text + change4num(false, num / 100000000) + comb[4];

            if(((num % 100000000)/10000) > 0)
            {
                text = text + change4num(true, (num % 100000000) / 10000) + comb[3];
            }
            text += change4num(true, (num % 10000));
        }
        else if(num > 9999)
        {
            text = text + change4num(false, num / 10000) + comb[3] + change4num(true, (num % 10000));
        }
        else
        {
            text += change4num(false, num);
        }

        return text + "章";
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// login_panel2 passes i+1, so the displayed number is at least 1.
    /// </summary>
    public void setIndex(int index, int startindex, bool opened)
    {
        m_text.text = getNoteText(index);
        this.opened = opened;
        startIndex = startindex;
        sessionIndex = index;
        m_lockImage.gameObject.SetActive(!opened);
    }

    /// <summary>
    /// Clicks on locked buttons are ignored; unlocked ones pass the chapter number and its first
    /// session index.
    /// </summary>
    public void selected()
    {
        if (opened)
        {
            m_parentPanel.selecteSession(sessionIndex, startIndex);
        }
    }
}
