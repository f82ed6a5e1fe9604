/*
 * Shared static colors built from 0–255 channel values divided by 255f, which gives Unity's 0–1
 * float range.
 */
using UnityEngine;

public class ColorPreset
{
    public static Color CommonBlack = new Color(53 / 255f, 62 / 255f, 77 / 255f);
    public static Color Red = new Color(255 / 255f, 100 / 255f, 100 / 255f);
    public static Color Blue = new Color(0 / 255f, 172 / 255f, 222 / 255f);
    public static Color Green = new Color(0 / 255f, 186 / 255f, 4 / 255f);
    public static Color Light = new Color(255 / 255f, 200 / 255f, 50 / 255f);
    public static Color Dark = new Color(181 / 255f, 123 / 255f, 255 / 255f);

    /// <summary>
    /// The Attack set uses the same five hues with different channel values, e.g. Red 255,100,100
    /// against AttackRed 255,50,50.
    /// </summary>
    public static Color AttackRed = new Color(255 / 255f, 50 / 255f, 50 / 255f);
    public static Color AttackBlue = new Color(0 / 255f, 97 / 255f, 255 / 255f);
    public static Color AttackGreen = new Color(0 / 255f, 227 / 255f, 2 / 255f);
    public static Color AttackLight = new Color(255 / 255f, 237 / 255f, 0 / 255f);
    public static Color AttackDark = new Color(124 / 255f, 21 / 255f, 255 / 255f);

    /// <summary>
    /// A green tint built the same way: 120,255,0.
    /// </summary>
    public static Color RestoreHp = new Color(120 / 255f, 255 / 255f, 0 / 255f);
}
