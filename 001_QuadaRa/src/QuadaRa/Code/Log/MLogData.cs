/*
 * Holds one log entry and renders it as JSON or XML. The constructor takes either a parsed
 * MUnityLogData or any other object. From MUnityLogData it copies the message, the stack list and
 * the warning or error type. For any other object, ToString becomes the message and the current
 * call stack is captured into MLogStackData entries. The context and instance references are
 * marked NonSerialized, so binary serialization leaves them out.
 */
using System;
using System.Collections.Generic;

namespace QuadaRa
{
    [System.Serializable]
    public class MLogData
    {
        public DateTime date;
        public string dateStr;
        public string message;
        public MLogLevel level;
        public LogCategory category;
        public Exception exception;

        // 유니티 로그의 데이터의 경우 context 정보를 가진다.. 인스턴스 통계에 쓰인다.
        // you can have context info, when unity log data - use instance stats.
        [NonSerialized]
        public UnityEngine.Object context;

        // or "new" object...
        [NonSerialized]
        public object instance;
                
        public bool isUnityWarn;
        public bool isUnityError;

        /// <summary>
        /// 유니티에 로그가 찍히는 함수가 뭔지. 우선은 갯수 약간이라도 항목을 보이기 위한 것.
        /// which function call unity log, for view list lively before click details button.
        /// </summary>
        public List<MLogStackData> stackDataList;

        public MLogData(object message, MLogLevel level, LogCategory category = LogCategory.Default, object context = null)
        {
            this.date = DateTime.Now;
            // Minute and second on one line, then ten-thousandths of a second on the next, for
            // example 07:42 followed by 1234.
            this.dateStr = date.ToString("mm:ss\nffff");
            this.level = level;
            this.category = category;

            string messageString;

            // unity error and warn
            if (message is MUnityLogData)
            {
                MUnityLogData data = (MUnityLogData)message;
                messageString = data.message;
                stackDataList = data.stackDataList;

                this.isUnityWarn = data.type == UnityEngine.LogType.Warning;
                this.isUnityError = data.type == UnityEngine.LogType.Error;
            }
            else
            {
                messageString = message.ToString();

                // debug log.. 
                if (context != null)
                {
                    // context keeps the argument only when it is a UnityEngine.Object, while
                    // instance keeps it whatever its type.
                    this.context = context as UnityEngine.Object;
                    this.instance = context;
                }

                // Without a context, a non-string message such as a component object is kept as
                // the instance itself.
                if (this.instance == null && (message is string == false))
                {
                    this.instance = message;
                }

                // 확장 스택 추가. 정보
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(2, true);
                System.Diagnostics.StackFrame[] frames = st.GetFrames();


                this.stackDataList = new List<MLogStackData>();
                for (int i = 0; i < frames.Length; ++i)
                {
                    System.Diagnostics.StackFrame frame = frames[i];
                    stackDataList.Add(new MLogStackData(frame));
                }

                this.isUnityWarn = false;
                this.isUnityError = false;
            }

            this.message = messageString;
            
        }
        
        public string ToJSONString(int index)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // All stack entries go inside the single stack string value, each ending with a
            // literal backslash-n. Entries are prefixed with a growing run of dashes, so the third
            // frame starts with two dashes.
            builder.AppendFormat("{{ \"index\":\"{0}\", \"level\":\"{1}\", \"time\":\"{2}\", \"category\":\"{3}\", \"message\":\"{4}\", \"stack\":\"",
                index, level.ToString(), date.ToString("HH:mm:ss.ffff"), category.ToString(), EscapeJSON(message));
            string index2 = string.Empty;
            foreach (var data in stackDataList)
            {                
                builder.AppendFormat("{0}{1} Line:{2} - {3}\\n", index2, EscapeJSON(data.filePath), data.line.ToString(), EscapeJSON(data.fullMethodName));
                index2 += "-";
            }
            builder.Append("\" }");

            return builder.ToString();
        }

        public string ToXMLString(int index)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The escaped message is text content right after the opening tag, followed by one
            // tab-indented stack element per frame. SecurityElement.Escape replaces the five XML
            // special characters.
            builder.AppendFormat("<log index=\"{0}\" level=\"{1}\" time=\"{2}\" category=\"{3}\">{4}",                
                index, level.ToString(), date.ToString("HH:mm:ss.ffff"), category.ToString(), System.Security.SecurityElement.Escape(message));
            string index2 = string.Empty;
            foreach (var data in stackDataList)
            {
                builder.AppendFormat("\t<stack>{0}{1} Line:{2} - {3}</stack>\n", index2, System.Security.SecurityElement.Escape(data.filePath), data.line.ToString(), System.Security.SecurityElement.Escape(data.fullMethodName));
                index2 += "-";
            }
            builder.Append("</log>");

            return builder.ToString();
        }

        static string EscapeJSON(string text)
        {
            // Backslashes are doubled first, so backslashes added by the later replacements are
            // not doubled again. For example a"b becomes a\"b, and a\b becomes a\\b.
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }
    }
}
