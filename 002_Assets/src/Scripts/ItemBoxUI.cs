using UnityEngine;

/// <summary>
/// 몬스터 상세의 장비 상자 (MonsterDetailLogic 의 "EquipItemBox").
/// </summary>
public class ItemBoxUI : BaseMenuUI
{
    /// <summary>
    /// 튜토리얼에서 누를 장비(equipIndex) 의 오브젝트. 없으면 null.
    /// </summary>
    public GameObject GetEquipTutorialObj(int equipIndex)
    {
        foreach (ItemBoxItemObject item in GetComponentsInChildren<ItemBoxItemObject>(true))
        {
            if (item._Index == equipIndex)
            {
                return item.gameObject;
            }
        }

        return null;
    }
}
