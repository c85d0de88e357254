/*
 * Shared data for an item placed in a session: id, position, r and s vectors, alpha, touch
 * response and effect lists; subclasses set sessionItemType.
 */
using UnityEngine;
using LitJson;

public class sessionItem {
    public enum ItemType
    {
        none = 0,
        stringItem = 1,
        imageItem = 2,
    }

    public ItemType sessionItemType;
    public string id = "-1";
    public float posX;
    public float posY;
    public Vector3 r ;
    public Vector3 s ;
    public float alpha = 1;

	public sessionTarget.Result		touchResult;
    public string	touchAudio = string.Empty;
    public string		touchResultArgv = string.Empty;

    public itemEffect[] effects;
    public itemEffect[] inerEffects;
    
    
}
