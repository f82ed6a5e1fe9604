/*
 * Handles a click on a deck slot's formation marker and edits the player's normal or PvP deck
 * according to the deck screen's current selection mode. The slot number is the parent object's
 * name parsed as an integer. When the marker's sprite is hidden, the click goes to the parent
 * instead.
 */
using UnityEngine;

public class DeckFormationObject : BaseFormationObject
{
    public DeckObject deckObject;

    private void OnClick()
    {
        CallWhenClick();
    }

    protected override void CallWhenClick()
    {
        // Only the leader case reads this; the slot-filling cases name their deck directly.
        DeckInfo currentDeck = (MonsterDeckUI.CommonOrPvpDeck == DeckSelectType.SetDeck) ? DataController.Instance.Player.CurrentDeck : DataController.Instance.Player.PvpDeck;

        switch(MonsterDeckUI.CurrentSelectType)
        {
            case DeckSelectType.SetDeckForPvp:
                // An enabled sprite means the marker is showing. Otherwise the parent, whose name
                // is the same slot number, handles the click itself.
                if (gameObject.GetComponent<UISprite>().enabled)
                {
                    DataController.Instance.Player.PvpDeck.TargetPosition = gameObject.transform.parent.name.ToInt();
                    ((MonsterDeckUI)MonsterMenuLogic.Instance.subMenus[1]).OnClickFormation(deckObject.TargetDeckInfo);
                }
                else
                    gameObject.transform.parent.SendMessage("CallWhenClick");
                break;
            case DeckSelectType.SetDeck:
                if (gameObject.GetComponent<UISprite>().enabled)
                {
                    // The deck index is the part after the underscore in the name three levels up,
                    // so "Deck_2" gives 2. A name without an underscore throws here. The index is
                    // set before CurrentDeck is used on the next line.
                    DataController.Instance.Player.CurrentDeckIndex = gameObject.transform.parent.parent.parent.name.Split('_')[1].ToInt();
                    DataController.Instance.Player.CurrentDeck.TargetPosition = gameObject.transform.parent.name.ToInt();
                    ((MonsterDeckUI)MonsterMenuLogic.Instance.subMenus[1]).OnClickFormation(deckObject.TargetDeckInfo);
                }
                else
                    gameObject.transform.parent.SendMessage("CallWhenClick");
                break;
            case DeckSelectType.SetLeader:
                // After the leader changes, the open sub panel redraws so the new leader shows.
                currentDeck.SetLeader(gameObject.transform.parent.name.ToInt());
                MonsterMenuLogic.Instance.CurrentSubPanel.UpdateUI();
                break;
            case DeckSelectType.SetAttackOrder:
                PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAttackOrder).GetComponent<ChangeAttackOrderPopUpUI>().SelectSlot(gameObject.transform.parent.name.ToInt());
                MonsterMenuLogic.Instance.CurrentSubPanel.UpdateUI();
                break;
        }
    }
}
