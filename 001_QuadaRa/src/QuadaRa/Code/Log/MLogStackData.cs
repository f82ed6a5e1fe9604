/*
 * Describes one call-stack frame for display: file path, short and full method names, line number,
 * and a few surrounding source lines formatted with Unity rich text when the file can be read. One
 * constructor takes a live StackFrame and the other takes already parsed strings. Both fill the
 * excerpt through GetSourceCode and set isEnableSourceCode only when it is non-empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace QuadaRa
{
    /// <summary>
    /// 유니티에 로그가 찍히는 함수가 뭔지. 우선은 갯수 약간이라도 항목을 보이기 위한 것.
    /// </summary>
    [Serializable]
    public class MLogStackData
    {
        public string filePath;
        public string shortMethodName;
        public string fullMethodName;
        public int line;
        public string sourceCode;
        public bool isEnableSourceCode;
        public bool isShowSourceCode;

        public MLogStackData(StackFrame frame)
        {
            // A frame without debug info has no file name; the empty path makes the source read
            // fail, so no excerpt is shown.
            filePath = frame.GetFileName() ?? string.Empty;
            shortMethodName = frame.GetMethod().Name;
            fullMethodName = shortMethodName + "()";
            line = frame.GetFileLineNumber();

            sourceCode = GetSourceCode(filePath, line, 2);
            if (string.IsNullOrEmpty(sourceCode) == false)
            { 
                isEnableSourceCode = true;
            }
        }

        public MLogStackData(string filePath, string methodName, int line)
        {
            this.filePath = filePath;            

            this.fullMethodName = methodName;
            // The short name drops everything from the first " (", so "Foo:Bar (int)" gives
            // "Foo:Bar".
            int parenthesisIndex = methodName.IndexOf(" (");
            if (parenthesisIndex != -1)
            {
                this.shortMethodName = methodName.Substring(0, parenthesisIndex);
            }
            else
            {
                this.shortMethodName = fullMethodName;
            }

            this.line = line;

            UnityEngine.Debug.Log("[QuadaRa] " + filePath);
            sourceCode = GetSourceCode(filePath, line, 2);
            if (string.IsNullOrEmpty(sourceCode) == false)
            {
                isEnableSourceCode = true;
            }
        }


        private string GetSourceCode(string filePath, int line, int extentionLine)
        {
            if (filePath == null)
            {
                return null;
            }

            string result = string.Empty;
            try
            {
                using (StreamReader reader = new StreamReader(filePath))
                {                                        

                    int startLine = line - extentionLine;
                    if (startLine < 1)
                    {
                        startLine = 1;
                    }

                    int endLine = line + extentionLine;
                    for (int index = 1; index <= endLine; ++index)
                    {
                        string curLine = reader.ReadLine();
                        if (index >= startLine)
                        {
                            if (index == line)
                            {
                                result += "<b><size=13><color=white>" + index.ToString() + ": " + curLine + "</color></size></b>";
                            }
                            else
                            {
                                result += index.ToString() + ": " + curLine;
                            }

                            // A newline separates lines, but none follows the last planned line.
                            if (index + 1 <= endLine)
                            {
                                result += "\n";
                            }
                        }

                        if (reader.EndOfStream == true)
                        {
                            break;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                return null;
            }

            return result;
        }
    }
}
