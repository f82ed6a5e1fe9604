/*
 * Abstract base for an editable item: a subclass turns text into a value through convertValue and
 * draws itself in OnGUI, and a hosting window subscribes to CloseAction.
 */
using System;
using UnityEngine;

namespace QuadaRa
{
  public abstract class MInstanceMemberEditItem
  {
    public ItemType itemType;

    protected object _currentInstance;
    protected string _currentValueStr = string.Empty;
    protected string _changeValueStr;
    protected object _changeValue;
    protected bool _isChangeable;

    public enum ItemType {
      INSTANCE,
      MEMBER_INFO
    }

    public System.Action CloseAction;

    public abstract bool convertValue(string valueStr, out object value);
    public abstract void OnGUI();

    protected MInstanceMemberEditItem() {
    }
  }
}
