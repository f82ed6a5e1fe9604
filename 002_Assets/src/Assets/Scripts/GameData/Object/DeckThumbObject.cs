/*
 * Shows one monster slot of a deck and turns a click on it into a deck edit. SetThumb fills the
 * slot from the player's monster list and calls UpdateThumb for the stat labels. For an empty id
 * it hides the slot's sprites and clears the labels instead. CallWhenClick reads the deck screen's
 * selection mode. It then records the slot as the target before opening the inventory, sets the
 * leader, or picks an attack-order slot. The slot number is this object's own name parsed as an
 * integer.
 */
using System;
using UnityEngine;

public class DeckThumbObject : BaseThumbObject
{
    public UILabel hp;
    public UILabel damage;
    public UILabel ap;
    /// <summary>
    /// This formation marker's thumb is shown and hidden together with this slot.
    /// </summary>
    public DeckFormationObject formation;
    public GameObject leaderIcon;
    public DeckObject deckObject;
    public GameObject currentLeaderIcon;
    public GameObject leaderTargetIcon;

    public override void SetThumb(string monsterId)
    {
        base.SetThumb(monsterId);

        if (!string.IsNullOrEmpty(monsterId))
        {
            this.gameObject.GetComponent<UISprite>().enabled = true;
            this.thumb.gameObject.SetActive(true);
            this.levelIcon.gameObject.SetActive(true);
            this.typeIcon.gameObject.SetActive(true);
            this.formation.thumb.enabled = true;

            // _index is reset to 0 when the slot is emptied below.
            _index = DataController.Instance.Player.Monsters[monsterId].Index;
            UpdateThumb();
        }
        else
        {
            this.gameObject.GetComponent<UISprite>().enabled = false;
            this.thumb.gameObject.SetActive(false);
            this.levelIcon.gameObject.SetActive(false);
            this.typeIcon.gameObject.SetActive(false);
            this.formation.thumb.enabled = false;

            _index = 0;
            hp.text = string.Empty;
            damage.text = string.Empty;
            ap.text = string.Empty;
        }
    }

    public override void UpdateThumb()
    {
        base.UpdateThumb();

        // With no monster there is nothing to look up, so the labels are left as they are.
        if(string.IsNullOrEmpty(Id))
            return;

        PlayerMonsterInfo player = DataController.Instance.Player.Monsters[Id];

        // Damage and HP are totals for the deck that deckObject points to, while AP is the
        // monster's own team cost. "N0" adds group separators and drops decimals, so 12345 shows
        // as 12,345 in an English culture.
        damage.text = player.GetTotalDamage(deckObject.TargetDeckInfo).ToString("N0");
        hp.text = player.GetTotalHp(deckObject.TargetDeckInfo).ToString("N0");
        ap.text = player.TeamCost.ToString("N0");
    }

    public override void CallWhenClick()
    {
        DeckInfo currentDeck = (MonsterDeckUI.CommonOrPvpDeck == DeckSelectType.SetDeck) ? DataController.Instance.Player.CurrentDeck : DataController.Instance.Player.PvpDeck;

        // Logs the active selection mode each time the slot is clicked.
        Debug.LogWarning(MonsterDeckUI.CurrentSelectType);
        switch (MonsterDeckUI.CurrentSelectType)
        {
            case DeckSelectType.SetDeckForPvp:
                DataController.Instance.Player.PvpDeck.TargetPosition = this.gameObject.name.ToInt();
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 19);
                break;
            case DeckSelectType.SetDeck:
                // The deck index is the part after the underscore in the grandparent's name, one
                // level closer than in DeckFormationObject. It is set before CurrentDeck is used
                // on the next line.
                DataController.Instance.Player.CurrentDeckIndex = this.gameObject.transform.parent.parent.name.Split('_')[1].ToInt();
                DataController.Instance.Player.CurrentDeck.TargetPosition = this.gameObject.name.ToInt();
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 4);
                break;
            // The leader is set on the normal or PvP deck chosen above, then the open panel
            // redraws.
            case DeckSelectType.SetLeader:
                currentDeck.SetLeader(this.gameObject.name.ToInt());
                MonsterMenuLogic.Instance.CurrentSubPanel.UpdateUI();
                break;
            case DeckSelectType.SetAttackOrder:
                // The slot number is passed to the attack-order popup, and the panel redraws to
                // reflect it.
                PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAttackOrder).GetComponent<ChangeAttackOrderPopUpUI>().SelectSlot(this.gameObject.name.ToInt());
                MonsterMenuLogic.Instance.CurrentSubPanel.UpdateUI();
                break;
        }
    }
}
