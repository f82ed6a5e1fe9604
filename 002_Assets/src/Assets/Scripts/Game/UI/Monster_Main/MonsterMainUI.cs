/*
 * Main monster menu. Entering it clears the shared base-monster selection and ingredient list, and
 * the badge lights whenever any owned monster has IsGetRecently set.
 */
using UnityEngine;
using UniLinq;

public class MonsterMainUI : BaseMenuUI
{
    public BadgeObject monsterGetRecentlyBadge;

    public override void UpdateUI()
    {
        // MonsterGetRecently : monster (on badge)
        bool badge = DataController.Instance.Player.Monsters.Count(l => l.Value.IsGetRecently) > 0;
        monsterGetRecentlyBadge.SetBadge(badge);
    }

    public override void SetUI()
    {
        MonsterMenuLogic.BaseMonsterId = string.Empty;
        MonsterMenuLogic.Ingredients = new System.Collections.Generic.List<string>();

        UpdateUI();
        base.SetUI();
    }
}
