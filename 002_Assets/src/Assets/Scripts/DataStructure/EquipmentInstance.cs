/*
 * Wraps one owned piece of equipment: a per-piece Id plus a reference to the shared definition for
 * its index and rating. Every stat property reads through to that definition, so reinforcing swaps
 * the reference rather than changing numbers on the piece.
 */
using LitJson;

public class EquipmentInstance
{
    private EquipmentInfo _equipmentInfo;
    public EquipmentInstance(uint id, EquipmentInfo equipmentInfo)
    {
        Id = id;
        _equipmentInfo = equipmentInfo;
    }

    public EquipmentInstance(JsonData jsonData)
    {
        Id = jsonData["equip_id"].ToUInt();
        var index = jsonData["equip_index"].ToUInt();
        var raiting = jsonData["rating"].ToByte();
        // The definition is looked up by index first and then by rating; a pair missing from the
        // table fails here.
        _equipmentInfo = DataController.Instance.EquipmentInfos[index][raiting];
    }

    public uint Id { get; internal set; }
    public uint Index { get { return _equipmentInfo.Index; } }
    public uint IconIndex { get { return _equipmentInfo.IconIndex; } }
    public byte Raiting { get { return _equipmentInfo.Raiting; } }
    public string Name { get { return _equipmentInfo.Name; } }
    public string NameEng { get { return _equipmentInfo.NameEng; } }
    public int Atk { get { return _equipmentInfo.Atk; } }
    public int Hp { get { return _equipmentInfo.Hp; } }
    public int CriDamage { get { return _equipmentInfo.CriDamage; } }
    public int Cri { get { return _equipmentInfo.Cri; } }
    public int CriRegist { get { return _equipmentInfo.CriRegist; } }
    public int Accuracy { get { return _equipmentInfo.Accuracy; } }
    public int Dodge { get { return _equipmentInfo.Dodge; } }
    public int SellPrice { get { return _equipmentInfo.SellPrice; } }
    public int PieceCount { get { return _equipmentInfo.PieceCount; } }
    public EquipmentType Type { get { return _equipmentInfo.Type; } }
    public MonsterType CharacterType { get { return _equipmentInfo.CharacterType; } }
    /// <summary>
    /// Rating 5 is the highest reachable; for example rating 4 can reinforce once to 5, after which
    /// this is false.
    /// </summary>
    public bool IsAbleToReinforce { get { return Raiting < 5; } }

    public bool UpgradeToNextRaiting()
    {
        if (IsAbleToReinforce)
        {
            // Moves to the next rating's definition under the same Index; Id stays, so the piece
            // keeps its identity while all stats change.
            _equipmentInfo = DataController.Instance.EquipmentInfos[Index][(byte)(Raiting+1)];
            return true;
        }

        return false;
    }
}
