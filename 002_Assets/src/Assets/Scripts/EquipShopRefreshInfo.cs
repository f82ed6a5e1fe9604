/// <summary>
/// Refresh count and point of the equip shop, read as integers from the refresh_cnt and point
/// fields of a JSON object. Both stay settable afterward.
/// </summary>
public class EquipShopRefreshInfo
{
    private int refreshCount;
    private int point;

    public EquipShopRefreshInfo(LitJson.JsonData initData)
    {
        RefreshCount = JsonDataExtension.ToInt(initData["refresh_cnt"]);
        Point = JsonDataExtension.ToInt(initData["point"]);
    }

    public int RefreshCount
    {
        get { return refreshCount; }
        set { refreshCount = value; }
    }

    public int Point
    {
        get { return point; }
        set { point = value; }
    }
}
