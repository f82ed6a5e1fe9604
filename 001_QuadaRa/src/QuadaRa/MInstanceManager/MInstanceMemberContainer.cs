/*
 * Gathers by reflection what the inspector lists for one inspected item: its fields and readable
 * properties, plus one child item per key or index when the value is a dictionary or a list. The
 * constructor reads the members once. Update then refreshes the item and the value text of each
 * member, and a read that throws shows the exception's message, so the other members still update.
 * CreateMemberItem builds the child item that MInstanceWindow opens when a member is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace QuadaRa
{
	// the fields, properties and elements of one MInstanceItem, as the inspector lists them
	public class MInstanceMemberContainer
	{
		public MInstanceItem instanceItem;
		public List<InstanceMemberContainerItemData> memberList = new List<InstanceMemberContainerItemData>();
		public List<MInstanceItem> elementList = new List<MInstanceItem>();

		public MInstanceMemberContainer(MInstanceItem instanceItem)
		{
			this.instanceItem = instanceItem;
			instanceItem.UpdateInstance();

			// Static members are always read; instance members only when the item is not a CLASS
			// item, because a CLASS item holds a Type and has no instance.
			var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
			if (instanceItem.currentObjectType != MInstanceItem.ObjectType.CLASS)
			{
				flags |= BindingFlags.Instance;
			}
			// DeclaredOnly drops inherited members, so only members of the type itself are listed.
			if (instanceItem.instanceWindowStyle.visibleDeclareOnly)
			{
				flags |= BindingFlags.DeclaredOnly;
			}

			Type type = instanceItem.currentObjectType == MInstanceItem.ObjectType.CLASS ? (Type)instanceItem.currentInstance : instanceItem.currentInstanceType;
			foreach (FieldInfo field in type.GetFields(flags))
			{
				this.memberList.Add(new InstanceMemberContainerItemData(instanceItem, field, MemberTypes.Field));
			}
			foreach (PropertyInfo property in type.GetProperties(flags))
			{
				// Indexers are skipped because reading them needs index arguments, and write-only
				// properties have no value to show.
				if (property.CanRead && property.GetIndexParameters().Length == 0)
				{
					this.memberList.Add(new InstanceMemberContainerItemData(instanceItem, property, MemberTypes.Property));
				}
			}

			object current = instanceItem.currentInstance;
			// A dictionary is checked before a list; each key becomes a child named by its text,
			// e.g. "[hp]".
			if (current is IDictionary)
			{
				foreach (object key in ((IDictionary)current).Keys)
				{
					this.elementList.Add(MInstanceItem.CreateWithInstanceKey(current, key, this, "[" + key + "]"));
				}
			}
			else if (current is IList)
			{
				// A list {3, 5} gives two children named "[0]" and "[1]".
				for (int i = 0; i < ((IList)current).Count; i++)
				{
					this.elementList.Add(MInstanceItem.CreateWithInstanceIndex(current, i, this, "[" + i + "]"));
				}
			}
		}

		public void Update()
		{
			// The instance is refreshed first, so member values are read from the current object.
			this.instanceItem.UpdateInstance();
			for (int i = 0; i < this.memberList.Count; i++)
			{
				try
				{
					this.memberList[i].Update();
				}
				catch (Exception e)
				{
					// GetBaseException gives the innermost cause, e.g. the getter's own exception
					// rather than the TargetInvocationException that reflection wraps around it.
					this.memberList[i].valueStr = e.GetBaseException().Message;
				}
			}
		}

		// the item that opens a member's value in the inspector
		public MInstanceItem CreateMemberItem(InstanceMemberContainerItemData data)
		{
			// a member item checks its value before reading it when its owner is a Type, MonoBehaviour or GameObject (MInstanceItem.Init): open the value itself
			var ownerType = this.instanceItem.currentObjectType;
			if (ownerType == MInstanceItem.ObjectType.CLASS || ownerType == MInstanceItem.ObjectType.MONO_BEHAVIOUR || ownerType == MInstanceItem.ObjectType.GAME_OBJECT)
			{
				return MInstanceItem.CreateWithInstance(data.valueObj, data.info.Name);
			}

			return MInstanceItem.CreateWithMemberInfo(data.info, this.instanceItem.currentInstance, this, data.info.Name);
		}
	}
}
