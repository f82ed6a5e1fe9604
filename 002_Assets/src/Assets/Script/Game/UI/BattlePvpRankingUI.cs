/*
 * Menu screen with a static list of enemy player entries shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePvpRankingUI : BaseMenuUI 
{
	public static List<EnemyPlayerInfo> PvpRankingdecks = new List<EnemyPlayerInfo>();
}
