/*
 * Base for session descriptions; subclasses set m_uiType, which stays none in the base.
 */
using LitJson;

using UnityEngine;

public class sessionData {

    public enum UIType
    {
        none,
        normal,
        story,
    }

    protected UIType m_uiType = UIType.none;
    public UIType uiType
    {
        get { return m_uiType; }
    }
     public sessionData()
     {
     }
}
