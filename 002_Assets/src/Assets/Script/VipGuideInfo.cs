/*
 * Holds one localized help entry for a VIP grade, copying its index, grade and text from a LitJson
 * row; all three stay publicly settable afterward.
 */
using UnityEngine;
using LitJson;

public class VipGuideInfo
{
    private int index;
    private int grade;
    private string content;




    public VipGuideInfo(JsonData initData)
    {
        index = initData["help_index"].ToInt();
        grade = initData["vip_grade"].ToInt();

        // None falls back to the Korean text like Kor; a language value with no case leaves
        // content null.
        switch (LangaugeController.Instance._langaugeType)
        {
            case LangaugeType.Kor:
                content = initData["content"].ToString();
                break;
            case LangaugeType.Eng:
                content = initData["content_eng"].ToString();
                break;
            case LangaugeType.None:
                content = initData["content"].ToString();
                break;
        }
        
    }




    public string Content
    {
        get { return content; }
        set { content = value; }
    }

    public int Grade
    {
        get { return grade; }
        set { grade = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }



}
