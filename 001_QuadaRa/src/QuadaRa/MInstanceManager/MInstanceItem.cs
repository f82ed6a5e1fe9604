using UnityEngine;

using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace QuadaRa
{
	/// <summary>
	/// Wraps one inspected value. Handle items keep the owning object in instance and the member,
	/// element or entry value in handleInstance, which UpdateInstance refreshes.
	/// </summary>
	public class MInstanceItem
	{
		/// <summary>
		/// InstanceItemType
		/// </summary>
		public enum InstanceItemType
		{
			/// <summary>
			/// 直接引用对象
			/// </summary>
			INSTNCE = 0,
			/// <summary>
			/// 引用对象的索引
			/// </summary>
			INSTNCE_WITH_INDEX,
			/// <summary>
			/// 引用对象的Key
			/// </summary>
			INSTNCE_WITH_KEY,

			/// <summary>
			/// Field
			/// </summary>
			HANDLE_FIELD = 10,
			/// <summary>
			/// Property read-only
			/// </summary>
			HANDLE_PROPERTY_READ_ONLY = 20,
			/// <summary>
			/// Property editable
			/// </summary>
			HANDLE_PROPERTY_EDITABLE,
		}

		/// <summary>
		/// ObjectType
		/// </summary>
		public enum ObjectType
		{
			OBJECT = 0,
			GAME_OBJECT,
			MONO_BEHAVIOUR,
			CLASS,
			ARRAY,
			LIST,
			DICTIONARY,
		}

		/// <summary>
		/// InstanceItemType
		/// </summary>
		public InstanceItemType instanceItemType { get; private set; }

		/// <summary>
		/// Instance
		/// </summary>
		public object instance { get; private set; }
		/// <summary>
		/// Instance type
		/// </summary>
		public Type instanceType { get; private set; }
		/// <summary>
		/// Instance Type
		/// </summary>
		public ObjectType objectType { get; private set; }

		/// <summary>
		/// Name
		/// </summary>
		public string name { get; private set; }
		/// <summary>
		/// Real name in inspector window
		/// </summary>
		public string alias { get; private set; }

		private bool _isDestroyed = false;
		/// <summary>
		/// If instance is destroyed (Unity will destroy when scene changed/Object.Destroy/...)
		/// </summary>
		public bool isDestroyed
		{
			get { return _isDestroyed; }
			private set
			{
				_isDestroyed = value;
				// Call destroyed
				if (_isDestroyed && Destroyed != null)
				{
					// Subscribers are attached only after a Create method returns, so an object
					// already destroyed in Init sets the flag without any listener hearing it.
					Destroyed(this);
				}
			}
		}

		/// <summary>
		/// Handle instance (Field, Property...)
		/// </summary>
		public object handleInstance { get; private set; }
		/// <summary>
		/// Handle instance type
		/// </summary>
		public Type handleInstanceType { get; private set; }
		/// <summary>
		/// Handle instance type
		/// </summary>
		public ObjectType handleObjectType { get; private set; }

		/// <summary>
		/// Current instance(instance or handle instance)
		/// </summary>
		public object currentInstance
		{
			get
			{
				if (instanceItemType.isHandle())
				{
					return handleInstance;
				}
				else 
				{
					return instance;
				}
			}
		}
		/// <summary>
		/// Current instance type
		/// </summary>
		public Type currentInstanceType
		{
			get
			{
				if (instanceItemType.isHandle())
				{
					return handleInstanceType;
				}
				else
				{
					return instanceType;
				}
			}
		}
		/// <summary>
		/// Current instance type
		/// </summary>
		public ObjectType currentObjectType
		{
			get
			{
				if (instanceItemType.isHandle())
				{
					return handleObjectType;
				}
				else
				{
					return objectType;
				}
			}
		}

		/// <summary>
		/// Member Container
		/// </summary>
		public MInstanceMemberContainer parentMemberContainer;
		/// <summary>
		/// Parent MemberInfo.
		/// </summary>
		public MemberInfo parentMemberInfo;
		/// <summary>
		/// Only used when parent is Array, IList. 
		/// </summary>
		public int instanceIndex;
		/// <summary>
		/// Only used when parent is IDictionary. 
		/// </summary>
		public object instanceKey;

		// Cache if instance is GameObject, Component
		private GameObject _gameObject;
		// Cache if instance is GameObject, Component
		private int _instanceID;
		/// <summary>
		/// 实例的InstanveID
		/// </summary>
		public int instanceID
		{
			get { return _instanceID; }
		}

		/// <summary>
		/// 选中后点击事件
		/// </summary>
		public System.Action<MInstanceItem> Selected;
		/// <summary>
		/// 被销毁事件
		/// 如果是Object被销毁了(Unity的机制: 切换场景/Object.Destroy(...)等)
		/// </summary>
		public System.Action<MInstanceItem> Destroyed;

		/// <summary>
		/// instanceWindowStyle
		/// </summary>
		public MInstanceWindowStyle instanceWindowStyle = new MInstanceWindowStyle();

		#region Create/Init MInstanceItem
		/// <summary>
		/// Use the Create methods
		/// </summary>
		private MInstanceItem() { }

		/// <summary>
		/// Create a item with instance
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="alias"></param>
		public static MInstanceItem CreateWithInstance(object instance, string alias = null)
		{
			// A null instance yields a null item, so callers must check the result.
			if (instance == null) { return null; }

			var item = new MInstanceItem();
			item.instanceItemType = InstanceItemType.INSTNCE;
			item.Init(instance, alias);
			return item;
		}

		/// <summary>
		/// Create a item with an array index
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="index"></param>
		/// <param name="parentMemberContainer"></param>
		/// <param name="alias"></param>
		public static MInstanceItem CreateWithInstanceIndex(object instance, int index, MInstanceMemberContainer parentMemberContainer = null, string alias = null)
		{
			if (instance == null) { return null; }

			var item = new MInstanceItem();
			item.parentMemberContainer = parentMemberContainer;

			item.instanceItemType = InstanceItemType.INSTNCE_WITH_INDEX;
			item.instanceIndex = index;
			item.Init(instance, alias);

			return item;
		}

		/// <summary>
		/// Create a item with a dictionary key
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="key"></param>
		/// <param name="parentMemberContainer"></param>
		/// <param name="alias"></param>
		public static MInstanceItem CreateWithInstanceKey(object instance, object key, MInstanceMemberContainer parentMemberContainer = null, string alias = null)
		{
			if (instance == null) { return null; }

			var item = new MInstanceItem();
			item.parentMemberContainer = parentMemberContainer;

			item.instanceItemType = InstanceItemType.INSTNCE_WITH_KEY;
			item.instanceKey = key;
			item.Init(instance, alias);

			return item;
		}

		/// <summary>
		/// Create a item with a MemberInfo like : PropertyInfo/FieldInfo
		/// </summary>
		/// <param name="parentMemberInfo"></param>
		/// <param name="instance"></param>
		/// <param name="parentMemberContainer"></param>
		/// <param name="alias"></param>
		/// <returns></returns>
		public static MInstanceItem CreateWithMemberInfo(MemberInfo parentMemberInfo, object instance, MInstanceMemberContainer parentMemberContainer, string alias = null)
		{
			if (instance == null) { return null; }

			var item = new MInstanceItem();
			item.parentMemberInfo = parentMemberInfo;
			item.parentMemberContainer = parentMemberContainer;

			// FieldInfo
			if (parentMemberInfo is FieldInfo)
			{
				item.instanceItemType = InstanceItemType.HANDLE_FIELD;
			}
			// PropertyInfo
			else if (parentMemberInfo is PropertyInfo)
			{
				if ((parentMemberInfo as PropertyInfo).CanWrite)
				{
					item.instanceItemType = InstanceItemType.HANDLE_PROPERTY_EDITABLE;
				}
				else
				{
					item.instanceItemType = InstanceItemType.HANDLE_PROPERTY_READ_ONLY;
				}
			}

			item.Init(instance, alias);

			return item;
		}

		/// <summary>
		/// Init
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="alias"></param>
		private void Init(object instance, string alias = null)
		{
			this.instance = instance;

			// objecType
			objectType = getObjectType(instance);

			switch (objectType)
			{
				// class
				case ObjectType.CLASS:
					// The wrapped object is itself a Type, so instanceType is that type rather
					// than typeof(Type).
					instanceType = (Type)instance;
					name = instanceType.ToString();
					break;

				// MonoBehavior
				case ObjectType.MONO_BEHAVIOUR:
					instanceType = instance.GetType();
					name = instanceType.ToString();
					// The name is set before this check, so a destroyed MonoBehaviour still shows
					// its type name.
					if (instance.IsNullOrDestroyed()) { isDestroyed = true; return; }
					_gameObject = ((MonoBehaviour)instance).gameObject;
					// A component reports its GameObject's instance ID, so a component and its
					// GameObject share the same ID.
					_instanceID = _gameObject.GetInstanceID();
					break;

				// GameObject
				case ObjectType.GAME_OBJECT:
					instanceType = instance.GetType();
					// GameObject.name is read only after this check, so a destroyed GameObject
					// leaves name null.
					if (instance.IsNullOrDestroyed()) { isDestroyed = true; return; }
					_gameObject = (GameObject)instance;
					name = _gameObject.name;
					_instanceID = _gameObject.GetInstanceID();
					break;

				// Array & List & Dictionary & Object
				case ObjectType.OBJECT:
				case ObjectType.ARRAY:
				case ObjectType.LIST:
				case ObjectType.DICTIONARY:
					instanceType = instance.GetType();
					// The alias is applied only in these four cases; CLASS, MonoBehaviour and
					// GameObject items ignore it.
					if (string.IsNullOrEmpty(alias))
					{
						name = instanceType.ToString();
					}
					else
					{
						name = alias;
					}
					break;
			}
		}

		/// <summary>
		/// Get ObjecType by instance
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		protected ObjectType getObjectType(object instance)
		{
			// Order matters: arrays also implement IList, so the Array test must come before the
			// IList test or arrays would be classed as LIST.
			if (instance is Type)
			{
				return ObjectType.CLASS;
			}

			if (instance is MonoBehaviour)
			{
				return ObjectType.MONO_BEHAVIOUR;
			}

			if (instance is GameObject)
			{
				return ObjectType.GAME_OBJECT;
			}

			if (instance is Array)
			{
				return ObjectType.ARRAY;
			}

			// List
			if (typeof(IList).IsAssignableFrom(instance.GetType()))
			{
				// A type that implements both IList and IDictionary is classed as LIST.
				return ObjectType.LIST;
			}

			// Dictionary
			if (typeof(IDictionary).IsAssignableFrom(instance.GetType()))
			{
				return ObjectType.DICTIONARY;
			}

			return ObjectType.OBJECT;
		}
		#endregion


		#region Update
		/// <summary>
		/// Update Instance
		/// </summary>
		public void UpdateInstance()
		{
			// Once destroyed, an item is never refreshed again, because the flag is only ever set
			// to true.
			if (_isDestroyed)
			{
				return;
			}

			// Update instance hanlde
			switch (instanceItemType)
			{
				// Field
				case InstanceItemType.HANDLE_FIELD:
					// For handle items, instance is the owner and the member value is re-read on
					// every update.
					handleInstance = (parentMemberInfo as FieldInfo).GetValue(instance);
					break;

				// Property
				case InstanceItemType.HANDLE_PROPERTY_READ_ONLY:
				case InstanceItemType.HANDLE_PROPERTY_EDITABLE:
					handleInstance = (parentMemberInfo as PropertyInfo).GetValue(instance, null);
					break;

				// Instance with index
				case InstanceItemType.INSTNCE_WITH_INDEX:
					// The element is read again by index on each update, so a collection that
					// shrinks throws here rather than flagging the item.
					handleInstance = ((IList)instance)[instanceIndex];
					break;

				// Instance with key
				case InstanceItemType.INSTNCE_WITH_KEY:
					// A key that is no longer present is passed to the IDictionary indexer
					// unchanged; what comes back depends on the collection type.
					handleInstance = ((IDictionary)instance)[instanceKey];
					break;

				case InstanceItemType.INSTNCE:
					break;

				default:
					// This is reached only for a value cast outside the enum. It returns before
					// the destroyed check.
					Debug.LogWarning("not supported InstanceItemType : " + instanceItemType);
					return;
			}

			// Update handle instance type
			if (instanceItemType.isHandle() && handleInstance != null)
			{
				handleInstanceType = handleInstance.GetType();
				handleObjectType = getObjectType(handleInstance);
			}

			// Check instance
			if (currentObjectType == ObjectType.GAME_OBJECT
				|| currentObjectType == ObjectType.MONO_BEHAVIOUR)
			{
				if (checkCurrentInstanceIsNullOrDestroyed()) { return; }
			}
		}
		#endregion


		#region others
		/// <summary>
		/// Check currentInstance's isDestroyed
		/// </summary>
		/// <returns></returns>
		public bool checkCurrentInstanceIsNullOrDestroyed()
		{
			if (_isDestroyed) { return true; }

			if (currentInstance.IsNullOrDestroyed())
			{
				// This goes through the setter so Destroyed fires. The early return above ensures
				// it fires at most once from this path.
				isDestroyed = true;
			}

			return _isDestroyed;
		}
		#endregion
	}
}
