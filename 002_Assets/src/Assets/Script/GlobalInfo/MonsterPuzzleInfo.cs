/*
 * Holds an entry's index together with HowManyHave and HowManyNeed; the constructor sets all
 * three, and each stays writable afterwards.
 */
using System;
using UnityEngine;
using LitJson;
public class MonsterPuzzleInfo
{
    private int _index;
    private int _howManyHave;
    private int _howManyNeed;
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
    public int HowManyHave
    {
        get { return _howManyHave; }
        set { _howManyHave = value; }
    }
    public int HowManyNeed
    {
        get { return _howManyNeed; }
        set { _howManyNeed = value; }
    }
    public MonsterPuzzleInfo(int index, int howManyHave, int howManyNeed)
    {
        Index = index;
        HowManyHave = howManyHave;
        HowManyNeed = howManyNeed;
    }
}
