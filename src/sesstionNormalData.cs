/*
 * Settings for a session shown with the normal UI: play and control areas, player start and speed,
 * background, fade timings, music, win/lose targets and placed items.
 */
using UnityEngine;
using LitJson;

public class sesstionNormalData : sessionData {


    /// <summary>
    /// The values are separate bits, so TimeOut and IndexCheck together make 5.
    /// </summary>
    public enum haveTargetType
    {
        TimeOut = 1,
        AreaCheck = 2,
        IndexCheck = 4,
    };

    public Rect areaRect;

    public Rect gameAreaOnScreen;
    public Rect controlRect;

    public float startX ;
    public float startY ;
    public int haveTargetFlag ;

    public string title = string.Empty;
    public string icon = string.Empty;
    public string playerImageName = "8";
    public float moveSpeed = 30;

    public string gameBgImage = string.Empty;
    public bool sceneFadeIn = true;
    public float sceneFadeInTime = 1;
    public bool sceneFadeOut = true;
    public float sceneFadeOutTime = 1;
    public string gameBgMusic = string.Empty;

    public sessionTarget[] target;
    public sessionItem[] data;

    public string itemTouchDefaultAudio = string.Empty;
    public sesstionNormalData()
    {
        m_uiType = sessionData.UIType.normal;
    }

    /// <summary>
    /// Linear search returning the first item whose id matches, or null when none does or data is
    /// empty.
    /// </summary>
    public sessionItem getItemData(string id)
    {
        if (data != null && data.Length > 0)
        {
            int c = data.Length;
            for (int i = 0; i < c; ++i)
            {
                if (data[i].id == id)
                {
                    return data[i];
                }
            }
        }
        return null;
    }
	
}
