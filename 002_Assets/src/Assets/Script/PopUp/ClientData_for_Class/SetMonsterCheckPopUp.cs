/*
 * Fills the monster check popup from the player's monster whose key is PopUpLogic.Instance.Title.
 * It shows the thumbnail, type text, name, level, cost, damage and hp with their enhancement
 * bonuses, and the experience bar.
 */
using UnityEngine;

public class SetMonsterCheckPopUp : BasePopUpUI {

    public BaseThumbObject baseMonster;
    public UILabel level;
    public UILabel maxLevel;
    public UILabel cost;
    public UISprite expGauge;
    public UILabel damage;
    public UILabel plusDamage;
    public UILabel hp;
    public UILabel plusHp;
    public UILabel _name;
    public UILabel type;

    public override void SetUI() {
        PlayerMonsterInfo monster = DataController.Instance.Player.Monsters[PopUpLogic.Instance.Title];
        baseMonster.SetThumb(monster.Id);

        MonsterType temp = MonsterType.Materials;
        // Both material subtypes share the Materials text key; every other type uses its own name
        // as the key.
        switch (monster.MonsterType) {
            case MonsterType.ReinforceMaterials:
            case MonsterType.TranscendenceMaterials:
                temp = MonsterType.Materials;
                break;
            default:
                temp = monster.MonsterType;
                break;
        }

        type.text = LangaugeController.Instance.GetText(temp.ToString());

        _name.text = monster.Name;
        level.text = monster.Level.ToString();
        maxLevel.text = "/ " + monster.MaxLevel.ToString();
        cost.text = monster.TeamCost.ToString();
        damage.text = monster.TotalDamage.ToString();
        // The enhanced part is shown after the total in brackets, for example "(+35)".
        plusDamage.text = "(+" + monster.TotalDamageEnhanced + ")";

        hp.text = monster.TotalHp.ToString();
        plusHp.text = "(+" + monster.TotalHpEnhanced + ")";
        // ExpProgress goes straight into fillAmount, so it is read as a fraction where 1 fills the
        // bar.
        expGauge.fillAmount = monster.ExpProgress;

        monster = null;

        base.SetUI();
    }
}
