/// <summary>
/// Holds the active skill tied to a relation: the skill id, its priority, its skill point cost and
/// its cut-in effect index, all passed to the constructor.
/// </summary>
public class RelationActiveSkillInfo
{
	private int _activeSkillId;
	private int _priority;
	private int _skillPointRequirement;
	private int _cutInEffectIndex;

	public RelationActiveSkillInfo(int skillId, int priority, int skillPointRequirement, int cutInEffectIndex)
	{
		ActiveSkillId = skillId;
		Priority = priority;
		SkillPointRequirement = skillPointRequirement;
		CutInEffectIndex = cutInEffectIndex;
	}

	#region Properties
	/// <summary>
	/// Looks the skill up in DataController.Instance.Skills on each read; an id of 0, or an id
	/// missing from that table, gives null, so callers must check.
	/// </summary>
	public SkillInfo SkillInfo {
		get {
			if (_activeSkillId == 0)
				return null;
			if (!DataController.Instance.Skills.ContainsKey(_activeSkillId))
				return null;
			return DataController.Instance.Skills[_activeSkillId];
		}
	}

	public int ActiveSkillId {
		get {
			return _activeSkillId;
		}
		set {
			_activeSkillId = value;
		}
	}

	public int CutInEffectIndex {
		get {
			return _cutInEffectIndex;
		}
		set {
			_cutInEffectIndex = value;
		}
	}

	public int Priority {
		get {
			return _priority;
		}
		set {
			_priority = value;
		}
	}

	public int SkillPointRequirement {
		get {
			return _skillPointRequirement;
		}
		set {
			_skillPointRequirement = value;
		}
	}
	#endregion
}
