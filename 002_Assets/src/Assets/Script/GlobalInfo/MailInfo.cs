/*
 * Reads one mail from server JSON and collects its rewards into a list. It picks the Korean or
 * English title and content according to the current language. ShortenArrivalDate turns the gap
 * between the server clock and the arrival date into a relative-age label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class MailInfo
{
    private string _id;
    private string _title;
    private string _content;
    private bool _isRead;
    private DateTime _arrivalDate;

    private DateTime _vailidDate;
    private List<RewardInfo> _rewards;
    private MailTitleType _mailTitleType;
    public List<RewardInfo> Rewards
    {
        get
        {
            return _rewards;
        }
        set
        {
            _rewards = value;
        }
    }

    public string Id
    {
        get 
        { 
            return _id; 
        }
    }
    public string Title
    {
        get 
        { 
            return _title; 
        }
    }
    public string Content
    {
        get 
        { 
            return _content; 
        }
    }
    public bool IsRead
    {
        get 
        { 
            return _isRead;
        }
        set 
        { 
            _isRead = value;
        }
    }
    public DateTime ArrivalDate
    {
        get 
        {
            return _arrivalDate;
        }
    }
    public MailTitleType MailTitleType
    {
        get
        {
            return _mailTitleType;
        }
    }
    public DateTime VailidDate
    {
        get
        {
            return _vailidDate;
        }
        set
        {
            _vailidDate = value;
        }
    }

    public string ShortenArrivalDate
    {
        get
        {
            // Buckets are checked from largest to smallest. Over 364 days gives whole years (400
            // days gives "1 Years Ago"). Over 29 days gives 30-day months (45 days gives "1 Months
            // Ago"). Then come days, hours, minutes and finally seconds. Only the day label is
            // localized, through LangaugeController.
            TimeSpan gap = DataController.Instance.ServerNow - _arrivalDate;
            if (gap.TotalDays > 364)
            {
                return ((int)(gap.TotalDays / 365)) + " Years Ago";
            }
            else if (gap.TotalDays > 29)
            {
                return ((int)(gap.TotalDays / 30)) + " Months Ago";
            }
            else if (gap.TotalDays >= 1)
            {
                return ((int)(gap.TotalDays)) + LangaugeController.Instance.GetText("DayAgo"); // Days Ago
            }
            else if (gap.TotalHours >= 1)
            {
                return ((int)(gap.TotalHours)) + " Hours Ago";
            }
            else if (gap.TotalMinutes >= 1)
            {
                return ((int)(gap.TotalMinutes))+ " Minutes Ago";
            }
            // A gap under one minute ends up here. An arrival date later than ServerNow gives a
            // negative count.
            return ((int)(gap.TotalSeconds))+" Seconds Ago";
        }
    }
    public MailInfo(JsonData initData)
    {
        _id = initData["mail_id"].ToString();

        // Korean reads title and content; every other language reads the _eng fields.
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            _title = initData["title"].ToString();
            _content = initData["content"].ToString();
        }
        else
        {
            _title = initData["title_eng"].ToString();
            _content = initData["content_eng"].ToString();
        }
        // An is_read value of 1 marks the mail as read.
        _isRead = (int.Parse(initData["is_read"].ToString()) == 1) ? true : false;
        _arrivalDate = DateTime.Parse(initData["mail_date"].ToString());
        _mailTitleType = (MailTitleType)initData["mail_icon"].ToInt();
        _vailidDate = initData["valid_date"].ToDateTime();
        Rewards = new List<RewardInfo>();
        // Each reward_info element supplies a reward type and two values. An empty array leaves
        // Rewards empty but not null.
        for (int i = 0; i < initData["reward_info"].Count; i++)
        {
            Rewards.Add(new RewardInfo((RewardType)initData["reward_info"][i]["reward_type"].ToInt(),
                                       initData["reward_info"][i]["reward_value_1"].ToInt(),
                                       initData["reward_info"][i]["reward_value_2"].ToInt()));
        }
    }
}
