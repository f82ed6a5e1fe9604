/*
 * Edits one basic-type field or property of an inspected item. Each pass draws the current value,
 * then a toggle for a bool or a text field otherwise. It parses the edited text again and offers
 * Apply only when parsing succeeds. Apply writes the value by reflection and then calls
 * CloseAction.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace QuadaRa
{
  // edits a field or property of a basic type (QuadaRaEditorHelper.isBasicType): a toggle for a bool, else typed text
  public class MInstanceMemberValueEditItem : MInstanceMemberEditItem
  {
    private MemberInfo _info;
    private Type _valueType;

    public MInstanceMemberValueEditItem(InstanceMemberContainerItemData data) {
      itemType = ItemType.MEMBER_INFO;
      _info = data.info;
      _valueType = _info is FieldInfo ? ((FieldInfo)_info).FieldType : ((PropertyInfo)_info).PropertyType;
      // A CLASS item edits a static member, so no target instance is passed to SetValue.
      _currentInstance = data.instanceItem.objectType == MInstanceItem.ObjectType.CLASS ? null : data.instanceItem.currentInstance;
      _currentValueStr = data.valueStr;
      _changeValueStr = data.valueStr;
    }

    public override bool convertValue(string valueStr, out object value) {
      try {
        // Enum names parse regardless of case, e.g. "hard" for Hard; other types use the invariant
        // culture, so "1.5" parses with a dot on any device.
        value = _valueType.IsEnum ? Enum.Parse(_valueType, valueStr, true) : Convert.ChangeType(valueStr, _valueType, CultureInfo.InvariantCulture);
        return true;
      } catch (Exception) {
        value = null;
        return false;
      }
    }

    public override void OnGUI() {
      GUILayout.Label(_info.Name + " (" + _valueType.Name + ") : " + _currentValueStr, QuadaRaSkinManager.LogLabelStyle);
      if (_valueType == typeof(bool)) {
        // The toggle's bool becomes "True" or "False", which matches bool.TrueString and parses
        // back through convertValue.
        _changeValueStr = GUILayout.Toggle(_changeValueStr == bool.TrueString, _info.Name).ToString();
      } else {
        _changeValueStr = GUILayout.TextField(_changeValueStr);
      }

      // Parsed again on every pass, so the button switches between Apply and "Invalid value" as
      // the user types.
      _isChangeable = convertValue(_changeValueStr, out _changeValue);
      GUI.backgroundColor = _isChangeable ? QuadaRaSkinManager.brightGrayColor : QuadaRaSkinManager.AlretButtonColor;
      if (GUILayout.Button(_isChangeable ? "Apply" : "Invalid value") && _isChangeable) {
        if (_info is FieldInfo) {
          ((FieldInfo)_info).SetValue(_currentInstance, _changeValue);
        } else {
          ((PropertyInfo)_info).SetValue(_currentInstance, _changeValue, null);
        }
        if (CloseAction != null) {
          CloseAction();
        }
      }
    }
  }
}
