/*
 * Holds a candy's string id and integer tier, read from the candy_id and candy_tier fields of a
 * JSON row or passed in directly.
 */
using UnityEngine;

public class CandyInfo
{
    public CandyInfo( LitJson.JsonData initData )
    {
        _id = initData["candy_id"].ToString();
        _tier = int.Parse(initData["candy_tier"].ToString());
    }

    public CandyInfo(string id, int tier)
    {
        _id = id;
        _tier = tier;
    }
    private string _id;
    public int Tier { get { return _tier; } }
    private int _tier;
    public string Id { get { return _id; } }
}
