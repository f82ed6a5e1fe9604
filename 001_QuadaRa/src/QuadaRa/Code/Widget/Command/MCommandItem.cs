/*
 * Draws one GUI row naming a type and a method, with a button that invokes that method by
 * reflection on a stored instance.
 */
using System;
using System.Reflection;
using UnityEngine;

using M;

namespace QuadaRa
{
    public  class MCommandItem
    {
        string _methodName;
        object _instance;

        Type _instanceType;
        MethodInfo _methodInfo;

        public MCommandItem(string methodName, object instance)
        {
            _methodName = methodName;
            _instance = instance;
            _instanceType = instance.GetType();

            // Looks up public or non-public, instance or static methods by name. A null result
            // makes OnGUI show "Not Found" instead of the button.
            _methodInfo = _instanceType.GetMethod(methodName, (BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public));
        }

        public  void OnGUI()
        {
            GUI.backgroundColor = QuadaRaSkinManager.DataBoxColor;
            GUILayout.BeginHorizontal(QuadaRaSkinManager.logViewerSkin.GetStyle("LogDataBox"));

            GUILayout.Label(_instanceType.ToString() + ".");
            GUILayout.Label(_methodName);

            GUILayout.FlexibleSpace();
            if (_methodInfo == null)
            {
                GUI.backgroundColor = QuadaRaSkinManager.AlretButtonColor;
                GUILayout.Box("Not Found", QuadaRaSkinManager.MiddleCenterAlignBoxStyle, GUILayout.Width(100), GUILayout.Height(25));               
            }
            else
            {
                GUI.backgroundColor = QuadaRaSkinManager.brightGrayColor;
                if (GUILayout.Button("Invoke", GUILayout.Width(100), GUILayout.Height(25)))
                {
                    // Called with no arguments, so the method must take no parameters; for a
                    // static method the stored instance is ignored.
                    _methodInfo.Invoke(_instance, null);
                }
            }

            GUILayout.EndHorizontal();

            // Resets the tint so GUI drawn after this row is not colored.
            GUI.backgroundColor = Color.white;
        }
    }
}
