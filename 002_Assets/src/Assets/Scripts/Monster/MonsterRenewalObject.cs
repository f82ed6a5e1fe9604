/*
 * Panel offering one kind of monster renewal, chosen by the renewalType field. Set fills the
 * stars, thumbnail, actor, skill texts, gold cost and attribute colour for a monster index and
 * stores that index. Clicking the button builds a confirm message from that stored monster's name.
 * Confirming sends the renewal request, and cancelling reopens the renewal popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MonsterRenewalObject : MonoBehaviour
{
	/// <summary>
	/// Star sprites indexed by rating, so the list needs at least as many entries as the highest
	/// rating.
	/// </summary>
	public List<UISprite> _stars;

	public MonsterRenewalType renewalType;
	public UISprite _monsterAttribute;
	public BaseThumbObject _thumbObect;
	public MenuActorUI _actorUI;
	public UILabel _name;
	public UILabel _leaderSkillName;
	public UILabel _leaderSkillInfo;
	public UILabel _activeSkillName;
	public UILabel _activeSkillInfo;
	public UILabel _needGold;

	public UIButtonMessage _renewalButton;

	/// <summary>
	/// Monster index saved by Set and read again on click; Set must run before the button is used.
	/// </summary>
	private int _index;

	private void Start ()
	{
		this._renewalButton.target = base.gameObject;
		this._renewalButton.functionName = "OnRenewalClick";
	}

	private void OnRenewalClick ()
	{
        // Despite its name, this local holds the monster's static info, not a renewal type.
        BaseMonsterInfo renewalType = DataController.Instance.Monsters [this._index];
        StringBuilder message = new StringBuilder ();
        // Any type other than Inherit or NewSkill leaves the message empty.
        switch (this.renewalType) {
        case MonsterRenewalType.Inherit:
            message.AppendFormat (LangaugeController.Instance.GetText ("MonsterRenewalInfo_0"), renewalType.Name);
            break;
        case MonsterRenewalType.NewSkill:
            message.AppendFormat (LangaugeController.Instance.GetText ("MonsterRenewalInfo_1"), renewalType.Name, renewalType.Name);
            break;
        default:
            break;
        }
        PopUpLogic.Instance.OpenPopUp (PopUpMenu.NormalMessage, LangaugeController.Instance.GetText ("Confirm"), message.ToString (), new ButtonInfo ("Confirm", 
            ButtonType.PositiveButton, 
            delegate {
            // Only the type is sent; the monster itself is not passed here.
            MonsterNetwork.MonsterRenewal (this.renewalType);
        }), new ButtonInfo ("Cancel", 
            ButtonType.NegativeButton, 
            delegate {
            // Cancel reopens the renewal popup instead of only closing this message.
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.MonsterDetailRenewal);
        }), null, null, null);
	}

	public void Set (int index, int gold)
	{
        this._index = index;
        BaseMonsterInfo monsterInfo = DataController.Instance.Monsters [index];
        // Only the first Rating stars are changed; stars past the rating keep whatever sprite they
        // had.
        for (int i = 0; i < monsterInfo.Rating; i++) {
            this._stars [i].spriteName = "RenewalStar";
        }
        this._thumbObect.SetThumb (index);
        // The actor is rebuilt only when the index changes, which avoids reloading the same model.
        if (this._actorUI.actorIndex != monsterInfo.Index) {
            this._actorUI.InitActorUI (monsterInfo.Index);
        }
        this._actorUI.SetAnimation (AnimationType.Idle);
        this._name.text = monsterInfo.Name;
        this._leaderSkillName.text = ((monsterInfo.LeaderSkill == null) ? string.Empty : monsterInfo.LeaderSkill.Name);
        this._leaderSkillInfo.text = ((monsterInfo.LeaderSkill == null) ? string.Empty : monsterInfo.LeaderSkill.GetExplanation (1));
        this._activeSkillName.text = ((monsterInfo.ActiveSkill == null) ? string.Empty : monsterInfo.ActiveSkill.Name);
        this._activeSkillInfo.text = ((monsterInfo.ActiveSkill == null) ? string.Empty : monsterInfo.ActiveSkill.GetExplanation (1));
        // "N0" adds group separators with no decimals, e.g. 12345 shows as 12,345.
        this._needGold.text = gold.ToString ("N0");
        // Attributes not listed here leave the sprite's current colour unchanged.
        switch (monsterInfo.MainAttribute) {
        case MonsterAttribute.Blue:
            this._monsterAttribute.GetComponent<UISprite> ().color = ColorPreset.Blue;
            break;
        case MonsterAttribute.Dark:
            this._monsterAttribute.GetComponent<UISprite> ().color = ColorPreset.Dark;
            break;
        case MonsterAttribute.Green:
            this._monsterAttribute.GetComponent<UISprite> ().color = ColorPreset.Green;
            break;
        case MonsterAttribute.Light:
            this._monsterAttribute.GetComponent<UISprite> ().color = ColorPreset.Light;
            break;
        case MonsterAttribute.Red:
            this._monsterAttribute.GetComponent<UISprite> ().color = ColorPreset.Red;
            break;
        }

	}
}
