/*
 * Item that shows an image, named by image and sized 100 by 100 unless set.
 */
using UnityEngine;
using LitJson;

public class sessionImageItem : sessionItem {
    public string image = string.Empty;
    public float width = 100;
    public float height = 100;
    public sessionImageItem()
    {
        sessionItemType = sessionItem.ItemType.imageItem;
    }
}
