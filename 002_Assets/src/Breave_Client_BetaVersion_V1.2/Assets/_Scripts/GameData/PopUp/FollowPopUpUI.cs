/*
 * Inspector-set record holding one follow-popup tab's root, button, type, icon, labels and
 * background.
 */
using UnityEngine;

[System.Serializable]
public class FollowPopUpInfo {
    public GameObject root;
    public UIButtonMessage button;
    public FollowPopUpType type;
    public UISprite tabIcon;
    public UILabel tabName;
    public UILabel followCount;
    public UISprite tabBg;
}
