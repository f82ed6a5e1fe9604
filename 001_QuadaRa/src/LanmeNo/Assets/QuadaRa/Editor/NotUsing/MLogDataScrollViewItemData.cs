/*
 * Holds a list of log scroll view items so the list can be serialized as one object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
    [System.Serializable]
    public class MLogDataScrollViewItemData
    {
        public List<MLogDataScrollViewItem> itemList;
    }
}
