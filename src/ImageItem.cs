/*
 * Holds one sprite of an ImageObject. setImage loads a named icon sprite, records its pixel rect
 * size and resizes the BoxCollider, so the collider's scaled width becomes the layout width the
 * parent reads. Color changes and control alpha both rewrite the sprite color, with alpha
 * multiplied by the control alpha.
 */
using UnityEngine;

public class ImageItem : lInerItem {
    public SpriteRenderer m_sprite;

    protected float m_imageWidth;
    protected float m_imageHeight;

    public float imageWidth
    {
        get
        {
            return m_imageWidth;
        }
    }
    public float imageHeight
    {
        get
        {
            return m_imageHeight;
        }
    }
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
                m_sprite.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_ControlAlpha);
            }
        }
    }

    protected override void startObject()
    {
        base.startObject();
        if (m_transform != null)
        {
            m_sprite.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_ControlAlpha);
        }
        updateBoxCollider();
    }
    override public void setColor(Color c)
    {
        base.setColor(c);
        m_sprite.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_ControlAlpha);
    }
    public float getImageWidth()
    {
        // Width in the parent's layout is the collider width in units, set by updateBoxCollider,
        // times getBaseScaleX().
        return gameObject.GetComponent<BoxCollider>().size.x*getBaseScaleX();
    }
    public void setImage(string name)
    {
        m_sprite.sprite = lgameDatas.Instance.getGameIconSprite(name);
        m_imageWidth = m_sprite.sprite.rect.width;
        m_imageHeight = m_sprite.sprite.rect.height;
        updateBoxCollider();
    }
    public void updateBoxCollider()
    {
        // Without a sprite, a 100x100 rect at 100 pixels per unit gives a 1x1 collider. A 200x50
        // texture rect at 100 pixels per unit gives 2 x 0.5.
        Rect re = new Rect(0,0,100,100);
        float pu = 100;
        if(m_sprite.sprite != null)
        {
            re = m_sprite.sprite.textureRect;
            pu = m_sprite.sprite.pixelsPerUnit;
        }
        gameObject.GetComponent<BoxCollider>().size = new Vector3(re.width / pu, re.height / pu, 0.001f);
    }
}
