using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace QuadaRa
{
    /// <summary>
    /// Parses the condition and stack trace text from Unity's log callback into a message and a
    /// list of stack frames.
    /// </summary>
    public class MUnityLogData
    {
        public string message;
        public LogType type;
        public List<MLogStackData> stackDataList = new List<MLogStackData>();

        public MUnityLogData(string condition, string stackTrace, LogType type)
        {            
            this.type = type;
            try
            {
                switch (type)
                {
                    case LogType.Error:
                    case LogType.Warning:
                        // Matches compiler output such as "TestScript.cs(6,1): ". Any other
                        // warning or error is read as a stack trace. Types not listed here are not
                        // parsed at all.
                        if (System.Text.RegularExpressions.Regex.IsMatch(condition, @"^[^:]+\.cs\(\d+,\d+\): ")) GetUnityComplieResultData(condition); else GetUnityExceptionData(condition, stackTrace);
                        break;
                    case LogType.Log:
                    case LogType.Exception:
                        GetUnityExceptionData(condition, stackTrace);
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Parse failures are only logged, and frames added before the failure are kept.
                Debug.Log(e.ToString() + ",   condition : " + condition);
            }
        }

        /// <summary>
        /// The first ':' ends the "path(line,col)" part. dataPath ends in "Assets", so dropping 6
        /// characters leaves the project folder with its trailing slash, and the reported path is
        /// joined onto that.
        /// </summary>
        private void GetUnityComplieResultData(string condition)
        {
            // TestScript.cs(6,1): warning CS0219: The variable `count' is assigned but its value is never used

            // : 인덱스 찾기
            int secondColonIndex = condition.IndexOf(':');

            // 경로.cs(6,1) 얻어내기
            string pathLineCol = condition.Substring(0, secondColonIndex);

            // ( 인덱스 찾기
            int leftBracketIndex = pathLineCol.LastIndexOf('(');

            // Assets 경로 뒤의 경로 얻어내기. 프로젝트 경로에 있는 Assets 폴더.. 역으로 폴더 찾기를 해도 좋으나 폴더는 항상 Assets 이므로 생략.
            string assetsPath = Application.dataPath.Substring(0, Application.dataPath.Length - 6);
            
            // 파일 경로 얻기            
            string filePath = assetsPath + pathLineCol.Substring(0, leftBracketIndex);

            // 라인 얻기 ( , ) 부분만 얻어내자
            int colonIndex = pathLineCol.IndexOf(',', leftBracketIndex);
            int line = System.Convert.ToInt32(condition.Substring(leftBracketIndex + 1, colonIndex - leftBracketIndex - 1));

            stackDataList.Add(new MLogStackData(filePath, "Unity Compiler", line));
            // The message keeps the leading space after the colon.
            message = condition.Substring(secondColonIndex + 1, condition.Length - secondColonIndex - 1);
        }

        private void GetUnityExceptionData(string condition, string stackTrace)
        {
            //필요: File, Method, Number, Caption.

            //UnityEngine.Debug:Log(Object)
            //LogPanel:logSelectedItem() (at Assets/NewPanel/Scripts/QuadaRa/Editor/LogPanel.cs:56)
            //MSSubWindowView:OnClick()(at Assets/NewPanel/Scripts/QuadaRa/Editor/MSSubWindowView.cs: 111) 

            // line 을 나누어 한번에한 처리.
            message = condition;

            string[] lines = stackTrace.Split('\n');


            // The last split element is skipped, since a trailing newline leaves it empty.
            for (int i = 0; i < lines.Length - 1; ++i)
            {
                string sourceLine = lines[i];

                // 유니티 디버그 로그, 혹은 이벤트 콜백함수의 경우 (at) 가 없다.
                //UnityEngine.Debug:Log(Object)
                //LogPanel:logSelectedItem() (at Assets/NewPanel/Scripts/QuadaRa/Editor/LogPanel.cs:56)

                // 공백 인덱스 찾기
                int blankIndex = sourceLine.IndexOf(") (at ") + 1;
                if( blankIndex == 0)
                {
                    // (allow public NotInstructed) 같이 메소드 정보만 있는 경우. 그냥 포함하자.
                    if(sourceLine.IndexOf(" (") == -1)
                    {
                        continue;
                    }

                    stackDataList.Add(new MLogStackData(string.Empty, sourceLine, 0));
                    continue;
                }

                // 메소드 부분 구간 얻기
                string method = sourceLine.Substring(0, blankIndex);

                // Assets 경로 뒤의 경로 얻어내기. 프로젝트 경로에 있는 Assets 폴더.. 역으로 폴더 찾기를 해도 좋으나 폴더는 항상 Assets 이므로 생략.
                string assetsPath = Application.dataPath.Substring(0, Application.dataPath.Length - 6);

                // ( 인덱스 찾기
                int secondBlankIndex = blankIndex + 5 - 1;
                // secondBlankIndex is the space ending " (at", so the path starts right after it
                // and runs to the last ':'.
                int colonIndex = sourceLine.LastIndexOf(':');

                // 파일 경로 얻기
                string filePath = assetsPath + sourceLine.Substring(secondBlankIndex + 1, colonIndex - (secondBlankIndex + 1));

                // 라인 얻기               
                int lineIndex = colonIndex + 1;
                int lineLength = sourceLine.Length - 1 - lineIndex;
                int line = System.Convert.ToInt32(sourceLine.Substring(lineIndex, lineLength));

                stackDataList.Add(new MLogStackData(filePath, method, line));
            }
        }
    }
}
