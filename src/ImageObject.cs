/*
 * Builds a horizontal row of ImageItem children from a comma-separated list of icon names, taken
 * from the default name or from session data. createImages destroys the old children and
 * instantiates one prefab per name. It loads each sprite and scales it from the configured width
 * and height. It then centers the row on the parent by placing items center to center.
 */
using UnityEngine;

public class ImageObject : lGameObject
{
    public GameObject imageItemPFB;

    protected string m_fileName = "icon1";

    protected float m_imageWidth = 100;
    protected float m_imageHeigt = 100;

    override public void startObject()
    {
        base.startObject();
        // Default images are built only when there is no session data; otherwise initData builds
        // them through setFileName.
        if(m_itemData == null)
        {
            createImages();
        }
    }
    public void setFileName(string file)
    {
        m_fileName = file;
        createImages();
    }
    public void createImages()
    {
        removeAllInerObject();
        if (m_fileName.Length > 0)
        {
            string[] os = m_fileName.Split(',');

            int count = os.Length;
            float wi = 0;
            float wp = AreaHelp.Instance.gameAreaWidth(keepSize.screedWidth(m_imageWidth));
            float hp = AreaHelp.Instance.gameAreaHeight(keepSize.screenHeight(m_imageHeigt));
            m_inerObject = new Transform[count];
            float[] widths = new float[count];

            for (int i = 0; i < count; i++)
            {
				m_inerObject[i] = (Instantiate(imageItemPFB) as GameObject).transform;
                m_inerObject[i].SetParent(ObjectTransform);
                m_inerObject[i].localRotation = Quaternion.Euler(0, 0, 0);
                m_inerObject[i].localScale = new Vector3(1, 1, 1);
                ImageItem img = m_inerObject[i].GetComponent<ImageItem>();
                img.setImage(os[i]);
                initInerObject(img,i);
                img.setBaseScale(wp*100.0f / keepSize.screedWidth(img.imageWidth), hp * 100.0f / keepSize.screenHeight(img.imageHeight),1);

                wi += img.getImageWidth();
                widths[i] = img.getImageWidth();
            }
            // Placement runs center to center. With widths 2 and 4 the total is 6, so the first
            // item sits at -6/2+2/2 = -2 and the second at -2+(2+4)/2 = 1.
            float x = -wi / 2 + widths[0] / 2;
            for (int i = 0; i < count; i++)
            {
                m_inerObject[i].localPosition = new Vector3(x, 0, 0.1f);
                if (i < count - 1)
                {
                    x += (widths[i] + widths[i + 1]) / 2;
                }
            }
        }
    }


    protected override void initData()
    {
        base.initData();
        m_imageWidth = ((sessionImageItem)m_itemData).width;
        m_imageHeigt = ((sessionImageItem)m_itemData).height;
        setFileName(((sessionImageItem)m_itemData).image);
    }
}
