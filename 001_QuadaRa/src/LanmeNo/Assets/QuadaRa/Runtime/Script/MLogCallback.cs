/*
 * Forwards Unity log messages into QuadaRa's Debug, using a handler with Unity's log callback
 * signature and choosing the logging call by log type.
 */
using UnityEngine;

namespace QuadaRa
{
    public static class MLogCallbackManager
    {
        public static void QuadaRaLogCallbackHandler (string condition, string stackTrace, LogType type)
        {
            // Messages starting with this prefix, compared ordinally, are ignored and never
            // forwarded.
            if (condition.StartsWith ("[QuadaRa] ", System.StringComparison.Ordinal))
                return;
            var log = new MUnityLogData (condition, stackTrace, type);
            // A message left empty after wrapping in MUnityLogData is dropped.
            if (string.IsNullOrEmpty (log.message))
                return;
            switch (type)
            {
                case LogType.Log:
                    Debug.Log (log);
                    break;
                case LogType.Warning:
                    Debug.LogWarning (log);
                    break;
                case LogType.Error:
                    Debug.LogError (log);
                    break;
                // Exceptions are logged as errors.
                case LogType.Exception:
                    Debug.LogError (log);
                    break;
                // Assert messages are not forwarded.
                case LogType.Assert:
                    break;
            }
        }
    }
}
