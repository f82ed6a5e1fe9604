/*
 * A deck-screen actor whose click is forwarded to its thumbnail when one is assigned.
 */
using UnityEngine;

public class DeckActorUI : MenuActorUI {
    public GameObject relationIcon;
    public DeckThumbObject thumb;
    public UILabel attackOrder;
    public UISprite attackOrderIcon;

    public void OnClick()
    {
        if(thumb != null)
        {
            thumb.CallWhenClick();
        }
    }

}
