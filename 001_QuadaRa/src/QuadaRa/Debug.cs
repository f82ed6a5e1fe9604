/*
 * Holds QuadaRa's global lists of watch items, command items and loggers, and sends log messages
 * to those loggers. Log, LogWarning and LogError each wrap the message in an MLogData with its
 * level and hand it to every logger in loggerList, in list order. With an empty list the message
 * goes nowhere.
 */
using System.Collections.Generic;

namespace QuadaRa
{
	// QuadaRa's log API: inside the namespace it stands for UnityEngine.Debug.
	public static class Debug
	{
		public static List<MWatchItem> watchItemList = new List<MWatchItem>();

		public static List<MCommandItem> commandItemList = new List<MCommandItem>();

		public static List<MLogger> loggerList = new List<MLogger>();

		public static MLogCategoryData logCategory = new MLogCategoryData();

		public static void Log(object message)
		{
			Write(new MLogData(message, MLogLevel.LOG));
		}

		public static void LogWarning(object message)
		{
			Write(new MLogData(message, MLogLevel.WARN));
		}

		public static void LogError(object message)
		{
			Write(new MLogData(message, MLogLevel.ERROR));
		}

		private static void Write(MLogData data)
		{
			for (int i = 0; i < loggerList.Count; i++)
			{
				loggerList[i].Write(data);
			}
		}
	}
}
