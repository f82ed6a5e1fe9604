using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class RelationInfo
{
	/// <summary>
	/// 인연 고유 번호
	/// </summary>
	private int _index;
	/// <summary>
	/// 인연 명
	/// </summary>
	private string _name;
	/// <summary>
	/// 인연 설명
	/// </summary>
	private string _explanation;
	/// <summary>
	/// 인연 효과 수치..
	/// </summary>
	private List<Property> _properties;
	/// <summary>
	/// 인연을 맺을 수 있는 몬스터 종류.
	/// </summary>
	private List<int> _monsterIndexes;

	/// <summary>
	/// The _active skill info.
	/// </summary>
	private RelationActiveSkillInfo _activeSkillInfo;

	/// <summary>
	/// The _priority.
	/// </summary>
	private int _priority;

	/// <summary>
	/// int.Parse throws on any value that is not plain digits, unlike the ToInt reads further down.
	/// </summary>
	public RelationInfo(JsonData initData)
	{
		_index = int.Parse(initData["relation_index"].ToString());
		// Only Kor and Eng are handled. Any other language leaves Name and Explanation null.
		if (LangaugeController.Instance._langaugeType == LangaugeType.Kor) 
		{
			_name = initData["relation_name"].ToString();
			_explanation = initData["explanation"].ToString();
		} 
		else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng) 
		{
			_name = initData["relation_name_eng"].ToString();
			_explanation = initData["explanation_eng"].ToString();
		}
		_monsterIndexes = new List<int>();
		// Reads ch_1 to ch_5 in order. A value of 0 marks an empty slot and is skipped, so the
		// list holds 0 to 5 monster indexes.
		for(int i=1;i<6;i++)
		{
			if(int.Parse(initData["ch_" +i].ToString()) == 0)continue;
			_monsterIndexes.Add(int.Parse(initData["ch_" +i].ToString()));
		}

		_properties = new List<Property>();
		for (int i = 0; i < initData ["effect"].Count; i++) {
			_properties.Add (new Property(int.Parse (initData ["effect"] [i] ["effect"].ToString ()), int.Parse (initData ["effect"] [i] ["value"].ToString())));
			}

		// The same priority value also goes into ActiveSkillInfo. Changing one does not change the
		// other.
		Priorty = initData ["priority"].ToInt ();

		ActiveSkillInfo = new RelationActiveSkillInfo (
			skillId : initData ["active_skill_id"].ToInt (),
			priority : initData ["priority"].ToInt (),
			skillPointRequirement : initData ["skill_point_requirement"].ToInt (),
			cutInEffectIndex: initData["relation_skill_cut_in_index"].ToInt()
			
		);
	}

	public int Priorty {
		get {
			return _priority;
		}
		set {
			_priority = value;
		}
	}

	public RelationActiveSkillInfo ActiveSkillInfo {
		get {
			return _activeSkillInfo;
		}
		set {
			_activeSkillInfo = value;
		}
	}

	#region Properties
	/// <summary>
	/// 고유번호
	/// </summary>
	/// <value>The index.</value>
	public int Index {
		get {
			return _index;
		}
		
	}
	/// <summary>
	/// Name.
	/// </summary>
	/// <value>인연의 이름</value>
	public string Name {
		get {
			return _name;
		}
	}
	/// <summary>
	/// Explanation
	/// </summary>
	/// <value>The explanation 인연 설명</value>
	public string Explanation {
		get {
			return _explanation;
		}
	}
	/// <summary>
	/// 인연이 적용되는 속성..
	/// </summary>
	/// <value>The properties.</value>
	public List<Property> Properties {
		get {
			return _properties;
		}
	}
	/// <summary>
	/// 연관된 몬스터 인덱스...
	/// </summary>
	/// <value>The monster indexes.</value>
	public List<int> MonsterIndexes {
		get {
			return _monsterIndexes;
		}
	}
	#endregion
	/// <summary>
	/// 인연 효과를 주는 속성..(공격, 상대적 대미지, 방어, 상대적 방어..등등)
	/// </summary>
	public class Property
	{
		private PropertyType _propertyType;
		private int _propertyValue;

		public Property(int propertyType, int propertyValue)
		{
			// Out-of-range types are pinned to the ends: 7 becomes 5 and -1 becomes 0.
			_propertyType = (PropertyType)Mathf.Clamp(propertyType, 0, 5);
			_propertyValue = propertyValue;
		}

		#region Properties
		public PropertyType PropertyType {
			get {
				return _propertyType;
			}
		}

		public int PropertyValue {
			get {
				return _propertyValue;
			}
		}
		#endregion
	}

	/// <summary>
	/// Returns 6 minus the average rating of the targets. Ratings 4 and 5 give 6 - 4.5 = 1.5. An
	/// empty list divides 0 by 0 and gives NaN.
	/// </summary>
	public static float GetRelativeSkillValue(List<BaseActorObject> targets)
	{
		int currentRating = 6;
		float avgRating = 0;
		targets.ForEach (obj => {
			avgRating+=obj.MonsterInfo.Rating;
		});
		avgRating /= targets.Count;
		return currentRating - avgRating;
	}
}
