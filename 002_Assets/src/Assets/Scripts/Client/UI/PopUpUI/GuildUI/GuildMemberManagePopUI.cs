/*
 * Serializable so the inspector can hold each tab's root, button, type and visuals.
 */
using UnityEngine;

[System.Serializable]
public class GuildMemberManagePopUpInfo
{
    public GameObject root;
    public UIButtonMessage button;
    public GuildMemberManagePopUpType type;

    public UISprite tabIcon;
    public UILabel tabName;
    public UISprite tabBg;

}
