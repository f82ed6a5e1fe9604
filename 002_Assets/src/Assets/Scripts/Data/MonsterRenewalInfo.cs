/*
 * Holds one renewal recipe read from JSON: the base character index, a diverge index, the
 * resulting evolved character index and the gold it needs. The public setters let other code
 * change these values after loading.
 */
using UnityEngine;

public class MonsterRenewalInfo
{
    public MonsterRenewalInfo(LitJson.JsonData initData)
    {
        baseCharacterIndex = initData["base_character_index"].ToInt();
        divergeIndex = initData["diverge_index"].ToInt();
        evolvedCharacterIndex = initData["evolved_character_index"].ToInt();
        needGold = initData["need_gold"].ToInt();
    }
    private int baseCharacterIndex;
    public int BaseCharacterIndex
    {
        get { return baseCharacterIndex; }
        set { baseCharacterIndex = value; }
    }

    private int divergeIndex;
    public int DivergeIndex
    {
        get { return divergeIndex; }
        set { divergeIndex = value; }
    }
    private int evolvedCharacterIndex;
    public int EvolvedCharacterIndex
    {
        get { return evolvedCharacterIndex; }
        set { evolvedCharacterIndex = value; }
    }
    private int needGold;
    public int NeedGold
    {
        get { return needGold; }
        set { needGold = value; }
    }
}
