/// <summary>
/// Holds two integers, a refresh count and a PvP point value. They are read from the refresh_cnt
/// and pvp_point keys of the JSON passed in, and both stay settable afterwards.
/// </summary>
public class PvpRefreshInfo
{
    private int refreshCount;
    private int pvpPoint;

    public PvpRefreshInfo(LitJson.JsonData initData)
    {
        RefreshCount = JsonDataExtension.ToInt(initData["refresh_cnt"]);
        PvpPoint = JsonDataExtension.ToInt(initData["pvp_point"]);
    }

    public int RefreshCount
    {
        get { return refreshCount; }
        set { refreshCount = value; }
    }

    public int PvpPoint
    {
        get { return pvpPoint; }
        set { pvpPoint = value; }
    }
}
