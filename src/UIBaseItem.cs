/*
 * Serves as the base of the story's UI items. Awake calls the startItem hook, and Update calls
 * updateItem, which steps each running AcAction once per frame and drops the finished ones.
 * initBaseItem places a new item from a storyUIItem through keepSize conversions, while resetItem
 * applies only the fields marked changed. Both then start the item's effects through runAction.
 * Subclasses override uiType, startItem and setAlpha; UIImage's setAlpha, for example, also pushes
 * the alpha into its Image colour.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the story's UI elements: placement from a story item, alpha, visibility and the running
/// AcActions, advanced each frame.
/// </summary>
public class UIBaseItem : MonoBehaviour
{
    public enum UIType
    {
        none,
        image,
        label,
        complexLabel
    }

    /// <summary>
    /// Each subclass reports its kind here; the base reports none.
    /// </summary>
    public virtual UIType uiType { get { return UIType.none; } }

    public float m_alpha = 1;

    protected List<AcAction> m_actions = new List<AcAction>();

    /// <summary>
    /// Awake delegates to a virtual hook, so a subclass can set itself up without hiding Awake.
    /// </summary>
    protected void Awake()
    {
        startItem();
    }

    protected void Update()
    {
        updateItem();
    }

    protected virtual void startItem()
    {
    }

    protected virtual void updateItem()
    {
        // The index advances only when an action is kept, so a removal does not skip the next
        // action: with [a, b] and a finished, b shifts to index 0 and is still updated in the same
        // pass.
        for (int i = 0; i < m_actions.Count; )
        {
            m_actions[i].update();
            if (m_actions[i].finish())
            {
                m_actions.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    public virtual void setAlpha(float a)
    {
        m_alpha = a;
    }

    public virtual float getAlpha()
    {
        return m_alpha;
    }

    public void runAction(AcAction action)
    {
        // The target is bound before the action is listed, so its first update already has a
        // target.
        action.runWidthTarget(gameObject);
        m_actions.Add(action);
    }

    public void setVisible(bool b)
    {
        gameObject.SetActive(b);
    }

    public void setAllActionActivity(bool b)
    {
        foreach (AcAction action in m_actions)
        {
            // Only the flag changes, and the actions stay in the list; removeAllAction drops them
            // without finishing them.
            action.Active = b;
        }
    }

    public void removeAllAction()
    {
        m_actions.Clear();
    }

    public void initBaseItem(storyUIItem item)
    {
        RectTransform rt = GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(keepSize.screedWidth(item.width), keepSize.screenHeight(item.height));
        rt.anchoredPosition = new Vector2(keepSize.screenPoxX(item.posX), keepSize.screedPosY(item.posY));
        rt.localScale = new Vector3(item.scaleX, item.scaleY, 1);
        setAlpha(item.Alpha);
        runEffects(item);
    }

    /// <summary>
    /// Applies only the fields the item names, then runs its effects.
    /// </summary>
    public void resetItem(storyUIItem item)
    {
        RectTransform rt = GetComponent<RectTransform>();
        if (item.depthChanged)
        {
            // depth is a layer number used as an index into UILevelManager's panels, so it must
            // lie within LayerSettings.GameLayerType.
            rt.SetParent(UILevelManager.Instance.levelPanelTransform(item.depth));
        }
        if (item.sizeChanged)
        {
            rt.sizeDelta = new Vector2(keepSize.screedWidth(item.width), keepSize.screenHeight(item.height));
        }
        if (item.posChanged)
        {
            rt.anchoredPosition = new Vector2(keepSize.screenPoxX(item.posX), keepSize.screedPosY(item.posY));
        }
        if (item.scaleChanged)
        {
            rt.localScale = new Vector3(item.scaleX, item.scaleY, 1);
        }
        if (item.alphaChanged)
        {
            setAlpha(item.Alpha);
        }
        runEffects(item);
    }

    protected void runEffects(storyUIItem item)
    {
        // Only the first m_effectCount entries run, each with its own Repeat.
        for (int i = 0; i < item.m_effectCount; i++)
        {
            AcAction act = item.m_effects[i].createUIEffect();
            act.setRepeat(item.m_effects[i].Repeat);
            runAction(act);
        }
    }
}
