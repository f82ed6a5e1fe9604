/*
 * Holds one item definition parsed from JSON: index, name, rating, slot and monster-type
 * requirements, and properties, each with a type code, value and explanation. All of these are
 * exposed through getters only.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class BaseItemInfo
{
	private int _index;
	public int Index
	{
		get { return _index; }
	}

	private int _rating;
	public int Rating
	{
		get { return _rating; }
	}

	public class Property
	{
		private PropertyType _propertyType;
		public PropertyType PropertyType
		{
			get { return _propertyType; }
		}

		private string _explanation;
		public string Explanation
		{
			get { return _explanation; }
		}

		private int _propertyValue;
		public int PropertyValue
		{
			get { return _propertyValue; }
		}
		
		public Property(int propertyIndex, int propertyType, int propertyValue, string explanation)
		{
			_propertyIndex = propertyIndex;
			_propertyType = (PropertyType)propertyType;
			_propertyValue = propertyValue;
			_explanation = explanation;
		}

		private int _propertyIndex;

	}
	
	private string _name;
	public string Name
	{
		get { return _name; }
	}

	private SlotRequirement _slotReq;
	public SlotRequirement SlotReq
	{
		get { return _slotReq; }
	}

	private MonsterType _typeReq;
	public MonsterType TypeReq
	{
		get { return _typeReq; }
	}

	private List<Property> _properties;
	public List<Property> Properties
	{
		get { return _properties; }
	}
	
	/// <summary>
	/// int.Parse throws on non-numeric text, and the enum casts accept any integer, even one with
	/// no matching member.
	/// </summary>
	public BaseItemInfo(JsonData initData)
	{ 
		_index = int.Parse(initData["item_index"].ToString());
		_name = initData["item_name"].ToString();
		_rating = int.Parse(initData["item_rating"].ToString());
		_slotReq = (SlotRequirement)(int.Parse(initData["item_slot_req"].ToString()));
		_typeReq = (MonsterType)(int.Parse(initData["item_class_req"].ToString()));

		_properties = new List<Property>();

		for(int i = 0; i < initData["properties"].Count; i++)
		{
			// Each "properties" entry supplies index, code, value and explanation, in the
			// constructor's parameter order.
			_properties.Add(new Property(
				int.Parse(initData["properties"][i]["property_index"].ToString()),
				int.Parse(initData["properties"][i]["property_code"].ToString()),
				int.Parse(initData["properties"][i]["property_value"].ToString()),
				initData["properties"][i]["property_explanation"].ToString()));
		}
	}
}
