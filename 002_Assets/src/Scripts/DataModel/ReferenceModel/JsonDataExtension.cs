/*
 * Converts LitJson values to primitives by parsing their text. A failed parse yields the type's
 * default (0, false or DateTime.MinValue) instead of throwing; StringToEnum instead throws from
 * Enum.Parse.
 */
using UnityEngine;
using LitJson;
using System;

public static class JsonDataExtension
{
    public static int ToInt(this JsonData jsonData)
    {
        int value = 0;
        bool up = int.TryParse(jsonData.ToString(), out value);

        return value;
    }

    public static uint ToUInt(this JsonData jsonData)
    {
        uint value = 0;
        bool up = uint.TryParse(jsonData.ToString(), out value);

        return value;
    }

    public static byte ToByte(this JsonData jsonData)
    {
        byte value = 0;
        bool up = byte.TryParse(jsonData.ToString(), out value);

        return value;
    }

    public static bool ToBool(this JsonData jsonData)
    {
        int value = 0;
        bool up = int.TryParse(jsonData.ToString(), out value);

        // Only the integer 1 yields true; text such as "true" fails to parse and yields false.
        return value == 1 ? true : false;
    }

    public static float ToFloat(this JsonData jsonData)
    {
        float value = 0f; ;
        // Invariant culture keeps "." as the decimal point whatever the device locale; the other
        // converters parse with the current culture.
        bool up = float.TryParse(jsonData.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);

        return value;
    }

    public static DateTime ToDateTime(this JsonData jsonData)
    {
        DateTime value;
        bool up = DateTime.TryParse(jsonData.ToString(), out value);

        return value;
    }

    public static T StringToEnum<T>(this JsonData jsonData)
    {
        return (T)Enum.Parse(typeof(T), jsonData.ToString(), true);
    }
}
