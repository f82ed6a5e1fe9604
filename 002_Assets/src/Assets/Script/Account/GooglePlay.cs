/*
 * Holds five public static achievement identifier strings that other code can read or reassign at
 * runtime.
 */
using UnityEngine;
public class GooglePlayDefine
{
	public static string achievement1 = "ACHIEVEMENT_ID_1";
	public static string achievement2 = "ACHIEVEMENT_ID_2"; 
	public static string achievement3 = "ACHIEVEMENT_ID_3";
	public static string achievement4 = "ACHIEVEMENT_ID_4";
	public static string achievement5 = "ACHIEVEMENT_ID_5";
}
