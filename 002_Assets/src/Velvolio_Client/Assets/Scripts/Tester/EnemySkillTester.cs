/*
 * Holds the enemy-skill test inputs (a position list, skill and pattern fields) and keeps the
 * tester object alive across scene loads.
 */
using UnityEngine;

public class EnemySkillTester : MonoBehaviour {
	#region SerializedField

	public UIPopupList position;
	public UIInput skillIndex;
	public UIInput skillValue;
	public UIInput patternCode;
	public UIInput patternValue;

	#endregion

	#region MonoBehavior

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	#endregion

	public void UpdateSkillInfo()
	{
	}

	public void ResetSkill()
	{
	}
}
