/*
 * Bundles the logger list and the log category settings into one serializable object, filled from
 * Debug by Create.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
    [System.Serializable]
    public class MLogSettingData
    {
        public List<MLogger> loggerList;
        public MLogCategoryData logCategory;

        public static MLogSettingData Create()
        {
            // Both values are read from Debug at call time, so each call reflects the current
            // state.
            return new MLogSettingData {
                loggerList = Debug.loggerList,
                    logCategory = Debug.logCategory
            };
        }
    }
}
