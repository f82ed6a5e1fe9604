/*
 * Holds one ingredient slot of a renewal recipe: the base character index, the slot's box position
 * and the character index required there, all read from JSON.
 */
using UnityEngine;

public class MonsterRenewalingredientInfo
{
	public MonsterRenewalingredientInfo(LitJson.JsonData initData)
	{
		baseIndex = initData["base_character_index"].ToInt();
		ingredientBoxPositon = initData["ingredient_box_num"].ToInt();
		ingredientIndex = initData["ingredient_character_index"].ToInt();
	}
	public int baseIndex
	{ get; private set; }
	public int ingredientBoxPositon
	{ get; private set; }
	public int ingredientIndex
	{ get; private set; }
}
