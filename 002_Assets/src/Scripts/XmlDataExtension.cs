/*
 * Extension methods that turn the text of a named XML attribute into a typed value: a color,
 * vector, string, number, bool or enum. Every getter except GetText reads e.Attribute(name).Value
 * directly, so a missing attribute or malformed text throws instead of returning a default.
 */
using System;
using System.Xml.Linq;
using UnityEngine;

public static class XmlDataExtension
{

	public static Color GetColorFromHex(this XElement e, string name)
   {
		// Expects hex digits with no prefix: six digits give RGB with alpha 1, otherwise digits
		// seven and eight give alpha. For example "FF8000" yields (1, 0.502, 0, 1).
		string Hex = e.Attribute(name).Value;
    float r = int.Parse(Hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
    float g = int.Parse(Hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
    float b = int.Parse(Hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
		float a = Hex.Length == 6 ? 1f : int.Parse(Hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
    return new Color(r, g, b, a);
   }

	public static Vector3 GetVector3(this XElement e, string x, string y, string z = null)
   {
    // Each component is parsed as an integer, so fractional attribute text fails to parse; when no
    // z name is passed, z is 0.
    return new Vector3(e.GetInt(x), e.GetInt(y), z == null ? 0 : e.GetInt(z));
   }

	public static string GetString(this XElement e, string name)
   {
		string value = e.Attribute(name).Value;
		// The literal value "none" is read as an empty string.
		return value.Equals("none") ? string.Empty : value;
   }

	public static string GetText(this XElement e)
   {
		// Turns the two-character sequence backslash-n in the element text into a real newline.
		return e.Value.Replace("\\n", "\n");
   }

	public static int GetInt(this XElement e, string name)
   {
		return int.Parse(e.Attribute(name).Value);
   }

	public static uint GetUInt(this XElement e, string name)
   {
		return uint.Parse(e.Attribute(name).Value);
   }

	public static byte GetByte(this XElement e, string name)
   {
		return byte.Parse(e.Attribute(name).Value);
   }

	public static float GetFloat(this XElement e, string name)
   {
		// Uses the invariant culture so "1.5" parses the same whatever the device locale.
		return float.Parse(e.Attribute(name).Value, System.Globalization.CultureInfo.InvariantCulture);
   }

	public static bool GetBool(this XElement e, string name)
   {
		return bool.Parse(e.Attribute(name).Value);
   }

	public static T GetEnum<T>(this XElement e, string name)
   {
		// The enum name is matched without regard to case.
		return (T)Enum.Parse(typeof(T), e.Attribute(name).Value, true);
   }
}
