/*
 * Stores log categories as serializable data, each with flags and a color, and looks up a display
 * color by category name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
    [System.Serializable]
    public class MLogCategoryData
    {
        public List<LogCategoryItem> categoryItemList = new List<LogCategoryItem> ();

        public MLogCategoryData ()
        {}

        public Color GetCategoryColor (string name)
        {
            // Find returns the first item whose name matches exactly.
            var item = categoryItemList.Find (o => o.name == name);
            // "Default" always gets the skin's dark white instead of its stored color. An unknown
            // name gets white.
            if (item != null && item.name == "Default")
                return QuadaRaSkinManager.darkWhiteColor;
            if (item != null)
                return item.color;
            return Color.white;
        }
    }

    [System.Serializable]
    public class LogCategoryItem
    {
        public int index;
        public bool isEnable;
        public bool isDefault;
        public bool isOverlap;
        public string name = string.Empty;
        public Color color = Color.white;
    }
}
