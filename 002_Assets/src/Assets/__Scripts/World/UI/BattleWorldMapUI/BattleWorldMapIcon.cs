/*
 * Holds inspector references to a world map icon's collider, images and lock label.
 */
using UnityEngine;


public class BattleWorldMapIcon : MonoBehaviour
{
    public BoxCollider boxCollider;
    public UISprite iconImg;
    public UISprite lockImg;
    public UILabel lockLabel;
}
