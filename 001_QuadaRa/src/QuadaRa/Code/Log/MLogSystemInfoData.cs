/*
 * Builds a one-level JSON object of device and hardware properties read from Unity's SystemInfo.
 */
using System.Text;
using UnityEngine;

namespace QuadaRa
{
    public class MLogSystemInfoData
    {
        public MLogSystemInfoData()
        {
        }

        public static string ToJSON()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{ \"title\":\"SystemInfo\", ");
            // device info
            builder.Append("\"deviceModel\":\"" + SystemInfo.deviceModel);
            builder.Append("\", \"deviceName\":\"" + SystemInfo.deviceName);
            builder.Append("\", \"deviceType\":\"" + SystemInfo.deviceType);
            builder.Append("\", \"deviceUniqueIdentifier\":\"" + SystemInfo.deviceUniqueIdentifier);
            builder.Append("\", \"operatingSystem\":\"" + SystemInfo.operatingSystem);
            builder.Append("\", \"processorCount\":\"" + SystemInfo.processorCount);
            builder.Append("\", \"processorType\":\"" + SystemInfo.processorType);
            builder.Append("\", \"systemMemorySize\":\"" + SystemInfo.systemMemorySize);
            builder.Append("\" }");

            return builder.ToString();
        }
    }
}
