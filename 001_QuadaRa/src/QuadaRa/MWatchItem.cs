/*
 * Holds one entry of a watch list and draws it as a row of IMGUI controls. The factory methods
 * record the target object, its runtime type, an optional alias and a stack frame, then choose a
 * kind. INSTANCE is for a whole object, ONCE is for a string value, and CONTINUE resolves a field,
 * or else a property, of the given name by reflection. ToString reads a CONTINUE value live and
 * otherwise returns the stored text, which OnGUI shows beside a kind badge and inspect and remove
 * buttons.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace QuadaRa
{
	public class MWatchItem
	{
		public enum WatchType
		{
			NONE,
			ONCE,
			CONTINUE,
			INSTANCE
		}
		
		public enum VariableType
		{
			FIELD,
			PROPERTY,
			NOT_FOUND
		}
		
		private WatchType _type;
		private VariableType _variableType;
		private object _instance;
		private Type _instanceType;
		private string _alias;
		
		private string _variableName;
		private string _watchValue;
		
		private FieldInfo _fieldInfo;
		private PropertyInfo _propertyInfo;
		
		private System.Diagnostics.StackFrame _frame;
		
		public WatchType watchType
		{
			get { return _type; }
		}
		public VariableType variableType
		{
			get { return _variableType; }
		}
		
		public object instance
		{
			get { return _instance; }
		}
		
		public string variableName
		{
			get { return _variableName; }
		}
		
		private MWatchItem()
		{
		}

		public static MWatchItem CreateInstance(object instance, string alias = null)
		{
			MWatchItem item = new MWatchItem();
			item.Init(instance, alias);
			
			// The type name serves as the label and the stored value stays empty, so the row shows
			// no value text.
			item._variableName = item._instanceType.ToString();
			item._type = WatchType.INSTANCE;
			item._watchValue = string.Empty;
			
			return item;
		}

		public static MWatchItem CreateVariable(string name, object instance, string alias = null)
		{
			MWatchItem item = new MWatchItem();
			item.Init(instance, alias);
			
			item._variableName = name;
			
			// A string is treated as a fixed message: name becomes the label and the string itself
			// is the shown value.
			if (instance is string)
			{
				item._type = WatchType.ONCE;
				item._watchValue = instance.ToString();
			}
			else
			{
				item._type = WatchType.CONTINUE;
				// Instance and static members, public or not, are searched on the runtime type,
				// and a field of that name wins over a property.
				item._fieldInfo = item._instanceType.GetField(name, BindingFlags.Default | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
				
				if (item._fieldInfo != null)
				{
					item._variableType = VariableType.FIELD;
				}
				else
				{
					item._propertyInfo = item._instanceType.GetProperty(name, BindingFlags.Default | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
					
					if (item._propertyInfo != null) 
					{
						item._variableType = VariableType.PROPERTY;
					}
					else
					{
						// An unresolved name is kept rather than rejected, and ToString then
						// reports it as not found.
						item._variableType = VariableType.NOT_FOUND;
					}	
				}
			}
			
			return item;
		}
		
		private void Init(object instance, string alias = null)
		{
			_instance = instance;
			// instance must not be null, since GetType is called on it here.
			_instanceType = _instance.GetType();
			_alias = alias;
			
			// Skipping three frames passes over Init, the Create method and its direct caller, so
			// frame 0 is the method one level above that caller.
			System.Diagnostics.StackTrace stack = new System.Diagnostics.StackTrace(3, true);
			_frame = stack.GetFrame(0);
		}
		
		/// <summary>
		/// Has no visible effect on CONTINUE items, whose ToString reads the member and ignores the
		/// stored value.
		/// </summary>
		public void updateValue(string watchValue)
		{
			_watchValue = watchValue;
		}
		
		public void OnGUI()
		{
			GUI.backgroundColor = QuadaRaSkinManager.DataBoxColor;
			GUILayout.BeginHorizontal (QuadaRaSkinManager.LogDataBoxStyle);
			
			switch (_type)
			{
			case WatchType.ONCE:
				GUI.backgroundColor = Color.gray;
				GUILayout.Label("Once", QuadaRaSkinManager.LogLevelStyle,   GUILayout.Width(35), GUILayout.Height(16));
				GUILayout.Space(15);
				GUILayout.Label(_variableName, QuadaRaSkinManager.LogLabelStyle);
				break;
			case WatchType.CONTINUE:
				GUI.backgroundColor = QuadaRaSkinManager.SelectedGreenColor;
				GUILayout.Label("Continue", QuadaRaSkinManager.LogLevelStyle,   GUILayout.Width(52), GUILayout.Height(16));
				GUILayout.BeginVertical();
				if (_alias != null)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Label("[" + _alias + "]", QuadaRaSkinManager.LogLabelStyle);
					GUILayout.Label(_variableName, QuadaRaSkinManager.LogLabelStyle);
					GUILayout.EndHorizontal();
				}
                else
                {
					GUILayout.Label(_variableName, QuadaRaSkinManager.LogLabelStyle);
				}
				GUILayout.Label(_instanceType.ToString(), QuadaRaSkinManager.LogLabelStyle, GUILayout.Width(40));
				GUILayout.EndVertical();
                break;
			case WatchType.INSTANCE:
				GUI.backgroundColor = QuadaRaSkinManager.warnColor;
				GUILayout.Label("Instance", QuadaRaSkinManager.LogLevelStyle,   GUILayout.Width(52), GUILayout.Height(16));
				if (_alias != null)
				{
					GUILayout.Label("[" + _alias + "]", QuadaRaSkinManager.LogLabelStyle);		
				}
				GUILayout.Label(_variableName, QuadaRaSkinManager.LogLabelStyle);		
                break;
			default:
				GUILayout.Label(_variableName);
				break;
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.Label(ToString());
			
			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			// For ONCE items the instance is the message string, so the button appears on those
			// rows too.
			if (_instance != null && GUILayout.Button(QuadaRaSkinManager.windowOnTex, GUILayout.Height(30)))
			{
				MInstanceWindow.ShowWindow(MInstanceItem.CreateWithInstance(_instance, null));
			}
			
			if (GUILayout.Button("X", GUILayout.Width(20), GUILayout.Height(30)))
			{
				// Clicking X takes this entry out of the shared watch list kept on Debug.
				Debug.watchItemList.Remove(this);
			}
			
			GUILayout.EndHorizontal();
			GUI.backgroundColor = Color.white;
		}

		public override string ToString ()
		{
			if (_type == WatchType.CONTINUE)
			{
				object value;
				switch (_variableType)
				{
				case VariableType.FIELD:
					value = _fieldInfo.GetValue(_instance);
					return value != null ? value.ToString() : "null";
				case VariableType.PROPERTY:
					// Static members ignore the instance argument, so FIELD and PROPERTY lookups
					// also work for static members.
					value = _propertyInfo.GetValue(_instance, null);
					return value != null ? value.ToString() : "null";
				case VariableType.NOT_FOUND:
					return "Not found : " + _variableName;
				}
			}
			
			// ONCE returns the original string and INSTANCE an empty string, unless updateValue
			// replaced it.
			return _watchValue;
		}
	}
}
