/*
 * Monster whose base HP and damage are looked up from its Level; UpdateEnhanceValueByItems only
 * zeroes both enhancement values, and ItemsIndex returns an array never assigned here.
 */
using UnityEngine;
public class CommonMonsterInfo : MonsterInfo
{
    S2Int[] _itemsIndex;
    public CommonMonsterInfo()
    {
    }
    public void UpdateEnhanceValueByItems()
    {
        _damageEnhanced = 0;
        _hpEnhanced = 0;
    }
    public override int BaseHp
    {
        get { return GetHpByLevel(Level); }
    }
    public override int BaseDamage
    {
        get { return GetDamageByLevel(Level); }
    }

    public S2Int[] ItemsIndex
    {
        get { return _itemsIndex; }
    }
}
