using LitJson;

/// <summary>
/// pvp 한 행동: 누가(caster: 자기 편 액터 위치) 행동하는지.
/// </summary>
public class PvpActionInfo
{
    private int _caster;

    public PvpActionInfo(JsonData initData)
    {
        Caster = initData["caster"].ToInt();
    }

    public int Caster
    {
        get
        {
            return _caster;
        }
        set
        {
            _caster = value;
        }
    }
}
