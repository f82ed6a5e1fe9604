/*
 * Candy entry in the inventory that shows and toggles its selection in the shared
 * MonsterMenuLogic.Ingredients list. SetCandy fades a selected candy to 20% alpha and labels it
 * "Ingredient" before the base fills the thumb. A click in the reinforce-ingredients menu adds or
 * removes the id and then refreshes the whole list.
 */
using UnityEngine;

public class CandyBoxCadnyObject : BaseCandyObject
{
    public UILabel textInfo;
    public override void SetCandy(string candyId)
    {
        if (MonsterMenuLogic.Ingredients.Contains(candyId))
        {
            textInfo.text = "Ingredient";
            thumb.color = new Color(1f, 1f, 1f, 0.2f);
        }
        else
        {
            textInfo.text = string.Empty;
            thumb.color = Color.white;
        }

        base.SetCandy(candyId);
    }

    protected override void CallWhenClick()
    {
        if (string.IsNullOrEmpty(_id))
            return;

        InventoryMenu menu = InventoryLogic.Instance.CurrentInventoryMenu;
        switch (menu)
        {
            case InventoryMenu.SetReinforceIngredients:
                // The base monster can't be picked as its own ingredient. Adding stops at five
                // chosen ids, but removing always works.
                if (MonsterMenuLogic.BaseMonsterId == _id)
                    return;
                else if (!MonsterMenuLogic.Ingredients.Contains(_id))
                {
                    if (MonsterMenuLogic.Ingredients.Count >= 5)
                        return;

                    MonsterMenuLogic.Ingredients.Add(_id);
                }
                else
                    MonsterMenuLogic.Ingredients.Remove(_id);

                InventoryLogic.Instance.RefreshList();
                break;
        }
    }
}
