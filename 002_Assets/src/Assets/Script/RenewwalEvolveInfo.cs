/*
 * Read-only record of a gold cost and six ingredient counts, each copied from one key of a LitJson
 * row when constructed; the private setters keep the values fixed afterward.
 */
using LitJson;
using UnityEngine;
public class RenewwalEvolveInfo
{
    public RenewwalEvolveInfo(JsonData initData)
    {
        NeedGold = initData["need_gold"].ToInt();
        // The totem_pole keys map in order: fire to Red, water to Blue, tree to Green, then light,
        // dark and great to their namesakes.
        IngredientRed = initData["totem_pole_fire"].ToInt();
        IngredientBlue = initData["totem_pole_water"].ToInt();
        IngredientGreen = initData["totem_pole_tree"].ToInt();
        IngredientLight = initData["totem_pole_light"].ToInt();
        IngredientDark = initData["totem_pole_dark"].ToInt();
        IngredientGreat = initData["totem_pole_great"].ToInt();
    }
    //재료를 만들때 필요한 변수.
    public int NeedGold { get; private set; }
    public int IngredientRed { get; private set; }
    public int IngredientBlue { get; private set; }
    public int IngredientGreen { get; private set; }
    public int IngredientLight { get; private set; }
    public int IngredientDark { get; private set; }
    public int IngredientGreat { get; private set; }
}
