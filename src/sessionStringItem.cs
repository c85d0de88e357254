/*
 * Text item with its string, font index, size 30 and black colour by default.
 */
using LitJson;

using UnityEngine;

public class sessionStringItem : sessionItem {
    public string text = string.Empty;
    public int fontType= 0 ;
    public int fontSize = 30;
    public Color fontColor = Color.black;
    public sessionStringItem()
    {
        sessionItemType = sessionItem.ItemType.stringItem;
    }
}
