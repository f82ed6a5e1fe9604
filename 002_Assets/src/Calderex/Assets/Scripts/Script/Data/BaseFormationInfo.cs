/*
 * Holds one formation definition parsed from JSON: index, name in the current language, rating,
 * maximum level, sprite, gold values and a list of properties. Each Property interpolates between
 * its minimum and maximum by level and fills its explanation text with the result. GetExplanation
 * joins those lines. The nine-step level-up gold table is chosen by rating.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class BaseFormationInfo
{
	private int _index;
	public int Index
	{
		get { return _index; }
	}
	
	private string _name;
	public string Name
	{
		get { return _name; }
	}
	
	private int _rating;
	public int Rating
	{
		get { return _rating; }
	}
	
	private int _maxLevel;
	public int MaxLevel
	{
		get { return _maxLevel; }
	}

	private int _spriteIndex;
	public int SpriteIndex
	{
		get { return _spriteIndex; }
		set { _spriteIndex = value; }
	}
	
	public class Property
	{
		private PropertyType _propertyType;
		public int CalculationType
		{
			get { return _calculationType; }
			set { _calculationType = value; }
		}

		public PropertyType PropertyType
		{
			get { return _propertyType; }
			set { _propertyType = value; }
		}
		
		private string _explanation;
		public string Explanation
		{
			get { return _explanation; }
			set { _explanation = value; }
		}
		
		private int _minimumValue;
		public int MinimumValue
		{
			get { return _minimumValue; }
			set { _minimumValue = value; }
		}
		
		private int _maximumValue;
		public int MaximumValue
		{
			get { return _maximumValue; }
			set { _maximumValue = value; }
		}
		private int _calculationType;
		
		/// <summary>
		/// Explanation stays null when the language is neither Korean nor English; GetExplanation
		/// then returns it unformatted.
		/// </summary>
		public Property(JsonData initData)
		{
			PropertyType = (PropertyType)initData["effect"].ToInt();
			
			MinimumValue = initData["min_value"].ToInt();
			MaximumValue = initData["max_value"].ToInt();
			CalculationType = initData["value_type"].ToInt();
			if(LangaugeController.Instance._langaugeType == LangaugeType.Kor)
			{	
				Explanation = initData["explanation"].ToString();
			}
			else if(LangaugeController.Instance._langaugeType == LangaugeType.Eng)
			{
				Explanation = initData["explanation_eng"].ToString();
			}
		}
		
		/// <summary>
		/// Mathf.Lerp clamps the fraction, so level 1 gives the minimum and maxLevel or above gives
		/// the maximum. Type 0 treats the value as per mille of baseStat: min 100, max 300 and
		/// level 5 of 9 give 200, so baseStat 1500 gives 300. Type 1 returns the value itself;
		/// other types return 0.
		/// </summary>
		public int GetValue(int currentLevel, int maxLevel, int baseStat)
		{
			int result = 0;
			switch(CalculationType)
			{
			case 0: 
				result = Mathf.FloorToInt(baseStat * Mathf.FloorToInt(Mathf.Lerp(_minimumValue, _maximumValue, (currentLevel - 1) / (float)(maxLevel - 1))) / 1000.0f);
				break;
			case 1: 
				result = (int)(Mathf.FloorToInt(Mathf.Lerp(_minimumValue, _maximumValue, (currentLevel - 1) / (float)(maxLevel - 1))));
				break;
			}

			return result;
		}
		
		/// <summary>
		/// Same interpolation, ignoring the calculation type.
		/// </summary>
		public int GetValue(int currentLevel, int maxLevel)
		{
			return (int)(Mathf.FloorToInt(Mathf.Lerp(_minimumValue, _maximumValue, (currentLevel - 1) / (float)(maxLevel - 1))));
		}
		
		public string GetExplanation(int currentLevel, int maxLevel)
		{
			try
			{
				string result = string.Empty;
				switch(CalculationType)
				{
				case 0: 
					// Type 0 shows tenths, e.g. 155 becomes "15.5" and 150 becomes "15". Type 1
					// adds group separators, e.g. "12,000". Other types insert an empty string.
					result = (GetValue(currentLevel, maxLevel) / 10.0f).ToString("0.#");
					break;
				case 1: 
					result = GetValue(currentLevel, maxLevel).ToString("N0");
					break;
				}
				// If formatting throws, for example on a malformed format string, the raw
				// explanation is returned.
				return string.Format(Explanation, result);
			}
			catch(Exception)
			{
				return Explanation;
			}
		}
	}
	
	private List<Property> _properties;
	public List<Property> Properties
	{
		get { return _properties; }
	}
	
	public BaseFormationInfo(JsonData initData)
	{
		// int.Parse throws if these fields are not numeric text.
		_index = int.Parse(initData["formation_index"].ToString());
		
		if(LangaugeController.Instance._langaugeType == LangaugeType.Kor)
		{	
			_name = initData["formation_name"].ToString();
		}
		else if(LangaugeController.Instance._langaugeType == LangaugeType.Eng)
		{
			_name = initData["formation_name_eng"].ToString();
		}
		
		_rating = int.Parse(initData["rating"].ToString());
		_maxLevel = int.Parse(initData["max_level"].ToString());
		SpriteIndex = initData["formation_sprite_index"].ToInt();
		
		_properties = new List<Property>();
		// A single value from the record, separate from the rating table GoldsForLevelUp.
		GoldForLevelUp = initData["formation_levelup_cost"].ToInt();
		GoldForSell = initData["sell_reward_gold"].ToInt();
		string _explanation = string.Empty;
		
		for(int i = 0; i < initData["effect"].Count; i++)
		{
			_properties.Add(new Property(initData["effect"][i]));
		}
		
		// Ratings 1 and 2 get their own nine-entry table; every other rating uses the third.
		switch(_rating)
		{
		case 1:
			_goldsForLevelUp = new int[]{3000, 5000, 8000, 12000, 17000, 23000, 30000, 38000, 50000};
			break;
		case 2:
			_goldsForLevelUp = new int[]{6000, 12000, 20000, 30000, 42000, 56000, 72000, 80000, 100000};
			break;
		default:
			_goldsForLevelUp = new int[]{10000, 20000, 34000, 52000, 74000, 100000, 130000, 164000, 202000};
			break;
		}
	}
	
	/// <summary>
	/// Each property line ends in a newline, the last one included; no properties give an empty
	/// string.
	/// </summary>
	public string GetExplanation(int currentLevel)
	{
		string result = string.Empty;
		
		for(int i = 0; i < Properties.Count; i++)
		{
			result += Properties[i].GetExplanation(currentLevel, MaxLevel) + "\n";
		}
		
		return result;
	}
	
	private int _goldForSell;
	public int GoldForSell
	{
		get { return _goldForSell; }
		set { _goldForSell = value; }
	}
	
	private int _goldForLevelUp;
	public int GoldForLevelUp
	{
		get { return _goldForLevelUp; }
		set { _goldForLevelUp = value; }
	}
	
	private int[] _goldsForLevelUp;
	public int[] GoldsForLevelUp
	{
		get { return _goldsForLevelUp; }
	}
}
