/*
 * Computes experience per level from a factor table and a power-2.5 curve; Start builds the values
 * for levels 1 to 99.
 */
#pragma warning disable
using UnityEngine;

public class MonsterLevelTester : MonoBehaviour {
    
	public int ExperienceTableType;
	public int MaxLevel;

	protected static float[] _expTableFactors = new float[] { 10f, 15f, 20f, 30f, 40f, 50f };

	// Use this for initialization
	void Start ()
	{
		string expTable = string.Empty;

		for (int i = 1; i <= 99; ++i)
		{
			expTable = expTable + GetExpbyLevel(i).ToString() + "\n";
		}
	}

	public int GetExpbyLevel(int level)
	{		
		// For example, level 50, MaxLevel 99, type 0: 49 × 50 / 49 = 50, 50^2.5 ≈ 17678, times 10
		// gives 176780.
		return Mathf.RoundToInt(_expTableFactors[ExperienceTableType] * Mathf.RoundToInt(Mathf.Pow(Mathf.Clamp(level - 1, 0, MaxLevel - 1) * 50f / 49f, 2.5f)));
	}
}
