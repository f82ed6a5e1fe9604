using System;
using System.Collections.Generic;
using System.Reflection;

public static class CommonDataTypeExtension
{
    /// <summary>
    /// EquipmentInfos[장비 index][byte] 의 키로 쓰는 장비 종류 (EquipmentType 과 같은 값).
    /// </summary>
    public static class EquipType
    {
        public const byte ARMOR = (byte)EquipmentType.Armour;
        public const byte WEAPON = (byte)EquipmentType.Weapon;
    }

    public static int ToInt(this string value)
    {
        int result = 0;
        int.TryParse(value, out result);

        return result;
    }

    public static T ToEnum<T>(this string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// 10진수 자리값 하나를 꺼낸다. index 는 왼쪽(가장 높은 자리)부터 0.
    /// ex) 1020300.Slice(1) = 0, 1020300.Slice(2) = 2
    /// </summary>
    public static int Slice(this int value, int index)
    {
        return Slice(value, index, index);
    }

    /// <summary>
    /// 10진수 자리값 from ~ to (포함) 를 숫자로 꺼낸다. 왼쪽부터 0.
    /// ex) 1020300.Slice(1, 2) = 2 (ActType), 1020300.Slice(3, 4) = 3 (Act 번호)
    /// </summary>
    public static int Slice(this int value, int from, int to)
    {
        return value.ToString().Substring(from, to - from + 1).ToInt();
    }

    /// <summary>
    /// bit 의 비트가 모두 켜져 있는지.
    /// </summary>
    public static bool CheckBitValue(this int value, int bit)
    {
        return (value & bit) == bit;
    }

    private static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// 원소까지 복사한 새 리스트.
    /// </summary>
    public static List<T> DeepCopy<T>(this List<T> list)
    {
        List<T> copy = new List<T>(list.Count);
        foreach (T item in list)
        {
            copy.Add(item == null ? item : (T)_memberwiseClone.Invoke(item, null));
        }

        return copy;
    }
}
