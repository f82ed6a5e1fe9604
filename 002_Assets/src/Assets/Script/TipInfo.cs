/*
 * Holds a localized notice with a schedule window parsed from text; OnTip is true only while
 * IsOpen is set and the server time lies within the inclusive range from schedule_from to
 * schedule_to.
 */
using LitJson;
using System;
public class TipInfo
{
    DateTime _openAt;
    DateTime _closeAt;
    string _tip;
    bool _onTip;
    bool _isOpen;
    public TipInfo(JsonData initData)
    {
        // DateTime.Parse uses the current culture and throws on text it cannot read.
        _openAt = DateTime.Parse(initData["schedule_from"].ToString());
        _closeAt = DateTime.Parse(initData["schedule_to"].ToString());
        IsOpen = initData["is_open"].ToInt() == 1;
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            _tip = initData["notice_contents"].ToString();
        }
        else
        {
            _tip = initData["notice_contents_eng"].ToString();
        }
    }
    public bool IsOpen
    {
        get { return _isOpen; }
        set { _isOpen = value; }
    }
    public string Tip
    {
        get { return _tip; }
    }
    public bool OnTip
    {
        get
        {
            DateTime now = DataController.Instance.ServerNow;
            return IsOpen && _openAt <= now && now <= _closeAt;
        }
    }
}
