/*
 * Shows a story image: the sprite is looked up by file name in lgameDatas, and m_alpha is mirrored
 * into the Image colour's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A story image: a UI Image whose sprite comes from lgameDatas.getGameIconSprite and whose colour
/// alpha shows m_alpha.
/// </summary>
public class UIImage : UIBaseItem
{
    Image _image;

    public override UIType uiType { get { return UIType.image; } }

    /// <summary>
    /// The Image lookup is made once and cached after the first use.
    /// </summary>
    protected Image m_Image
    {
        get
        {
            if (_image == null)
            {
                _image = gameObject.GetComponent<Image>();
            }
            return _image;
        }
    }

    public override void setAlpha(float a)
    {
        base.setAlpha(a);
        Color c = m_Image.color;
        // Keeps the RGB values and replaces only the alpha.
        m_Image.color = new Color(c.r, c.g, c.b, m_alpha);
    }

    public void initImage(storyShowImageItem item)
    {
        m_Image.sprite = lgameDatas.Instance.getGameIconSprite(item.fileName);
        initBaseItem(item);
    }

    public void resetImage(storySetImageItem item)
    {
        // The sprite is looked up again only when the file name changed.
        if (item.fileNameChanged)
        {
            m_Image.sprite = lgameDatas.Instance.getGameIconSprite(item.fileName);
        }
        resetItem(item);
    }
}
