/*
 * Caches the current value, display string and type flags of one reflected field or property of an
 * inspected MInstanceItem, refreshed by calling Update. Update routes fields and properties to
 * separate readers. Both read statically when the item's objectType is CLASS and from
 * currentInstance otherwise, and both treat a Unity object with instance ID 0 as null, shown as
 * "null". Only fields are filtered by the window's public and private visibility settings;
 * properties are always read, and only properties set CanWrite.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace QuadaRa
{
    public class InstanceMemberContainerItemData
    {
        public MInstanceItem instanceItem;
        // Property, MethodInfo, FieldInfo or List, Dictionary..
        public MemberInfo info;
        public MemberTypes memberType;
        public string valueStr;
        public object valueObj;
        public bool isEnable;
        public bool isBasicType;
        public bool isValueType;
        public bool isPublic;
        public bool CanWrite;

        /// <summary>
        /// The parameterless constructor is private, so every item is built with its owner, member
        /// and member kind.
        /// </summary>
        private InstanceMemberContainerItemData()
        {
        }
        public InstanceMemberContainerItemData(MInstanceItem instanceItem, MemberInfo info, MemberTypes memberType)
        {
            this.instanceItem = instanceItem;
            this.info = info;
            this.memberType = memberType;
        }

        /// <summary>
        /// Does nothing once the owning item is destroyed, so the last values stay as they were.
        /// Member kinds other than field and property are only logged.
        /// </summary>
        public void Update()
        {
            if (instanceItem.isDestroyed == true)
            {
                return;
            }

            if (memberType == MemberTypes.Field)
            {
                updateField();
            }
            else if (memberType == MemberTypes.Property)
            {
                updateProperty();
            }
            else
            {
                Debug.Log("[InstanceMemberContainerItemData] Update() not supported memberType : " + memberType);
            }
        }

        // field, property update
        private void updateField()
        {
            FieldInfo fieldInfo = (FieldInfo)info;
            // visible setting
            if (fieldInfo.IsPublic == true && instanceItem.instanceWindowStyle.visiblePublic == false)
            {
                this.isEnable = false;
            }
            else if(fieldInfo.IsPrivate == true && instanceItem.instanceWindowStyle.visiblePrivate == false)
            {
                this.isEnable = false;
            }
            else
            {
                this.isEnable = true;
            }


            if (this.isEnable == true)
            {                                
                // value update

                if (instanceItem.objectType == MInstanceItem.ObjectType.CLASS)
                {
                    // CLASS items have no instance, so the field is read as static with a null
                    // target.
                    valueObj = fieldInfo.GetValue(null);
                }
                else
                {
                    valueObj = fieldInfo.GetValue(instanceItem.currentInstance);                   
                }


                if (valueObj != null && valueObj is UnityEngine.Object)
                {
                    var valueUnityObj = valueObj as UnityEngine.Object;
                    // A Unity object reporting instance ID 0 is turned into null, so it gets the
                    // "null" string below.
                    if (valueUnityObj.GetInstanceID() == 0)
                    {
                        valueObj = null;
                    }
                }

                if (valueObj != null)
                {
                    valueStr = valueObj.ToString();                    
                }
                else
                {
                    valueStr = "null";
                }

                // type update                
                this.isBasicType = QuadaRaEditorHelper.isBasicType(fieldInfo.FieldType);
                this.isValueType = fieldInfo.FieldType.IsValueType;                
            }            
        }

        private void updateProperty()
        {
            PropertyInfo propertyInfo = (PropertyInfo)info;

            // value update            
            if (instanceItem.objectType == MInstanceItem.ObjectType.CLASS)
            {
                // Properties are read without any visibility check, and isEnable is never changed
                // here. A getter that throws propagates out of Update, wrapped in
                // TargetInvocationException.
                valueObj = propertyInfo.GetValue(null, null);
            }
            else
            {
                valueObj = propertyInfo.GetValue(instanceItem.currentInstance, null);
            }

            if (valueObj != null && valueObj is UnityEngine.Object)
            {
                var valueUnityObj = valueObj as UnityEngine.Object;
                if (valueUnityObj.GetInstanceID() == 0)
                {
                    valueObj = null;
                }
            }

            if (valueObj != null)
            {
                valueStr = valueObj.ToString();
            }
            else
            {
                valueStr = "null";
            }

            // type update
            this.isBasicType = QuadaRaEditorHelper.isBasicType(propertyInfo.PropertyType);
            this.isValueType = propertyInfo.PropertyType.IsValueType;
            // CanWrite is set only for properties; for field items it keeps its default of false.
            this.CanWrite = propertyInfo.CanWrite;
        }
    }
}
