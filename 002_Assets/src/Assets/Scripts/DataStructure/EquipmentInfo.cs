/*
 * Parses one equipment definition from a JSON row: index, icon, rating, names, combat stats, sell
 * price, piece count, and equipment and character types cast from their integer codes. Values are
 * kept as read, and EquipmentInstance reads them through
 * DataController.Instance.EquipmentInfos[index][rating].
 */
using LitJson;

public class EquipmentInfo
{
    public EquipmentInfo(JsonData jsonData)
    {
        Index = jsonData["equip_index"].ToUInt();
        IconIndex = jsonData["icon_index"].ToUInt();
        Raiting = jsonData["rating"].ToByte();
        Name = jsonData["equip_name"].ToString();
        NameEng = jsonData["equip_name_eng"].ToString();
        Atk = jsonData["atk"].ToInt();
        Hp = jsonData["hp"].ToInt();
        CriDamage = jsonData["cri_dmg"].ToInt();
        Cri = jsonData["cri"].ToInt();
        CriRegist = jsonData["cri_reg"].ToInt();
        Accuracy = jsonData["accuracy"].ToInt();
        Dodge = jsonData["evasion"].ToInt();
        SellPrice = jsonData["sell_price"].ToInt();
        PieceCount = jsonData["piece_count"].ToInt();
        // The integer is cast to the enum without a range check, so an unknown code is kept as an
        // unnamed enum value.
        Type = (EquipmentType)jsonData["equip_type"].ToInt();
        CharacterType = (MonsterType)jsonData["character_type"].ToInt();
    }

    public uint Index { get; internal set; }
    public uint IconIndex { get; internal set; }
    public byte Raiting { get; internal set; }
    public string Name { get; internal set; }
    public string NameEng { get; internal set; }
    public int Atk { get; internal set; }
    public int Hp { get; internal set; }
    public int CriDamage { get; internal set; }
    public int Cri { get; internal set; }
    public int CriRegist { get; internal set; }
    public int Accuracy { get; internal set; }
    public int Dodge { get; internal set; }
    public int SellPrice { get; internal set; }
    public int PieceCount { get; internal set; }
    public EquipmentType Type { get; internal set; }
    public MonsterType CharacterType { get; internal set; }
}
