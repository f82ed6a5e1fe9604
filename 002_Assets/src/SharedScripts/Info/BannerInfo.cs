/*
 * Describes one banner from JSON: its screen position, link type, link and image URLs, and an
 * open-close window, with an optional texture that can be passed in or set later. OnBanner
 * compares the window to the local clock to decide whether the banner shows.
 */
using LitJson;
using System;
using UnityEngine;

public class BannerInfo
{
    private DateTime _openAt;
    private DateTime _closeAt;  

    private BannerType _type;
    private string _link;
    private string _imgUrl;
    private Position _position;
    private Texture _texture;

    public enum Position
    {
        /// <summary>
        /// Top is 1 and Left follows as 2, matching the integers read from banner_type.
        /// </summary>
        Top = 1,
        Left,
    }

    /// <summary>
    /// 텍스쳐 정보 있는 생성자
    /// </summary>
    /// <param name="initData"></param>
    public BannerInfo(JsonData initData, Texture2D texture)
    {
        // Position comes from banner_type, while BannerType comes from link_type.
        _position = (Position)int.Parse(initData["banner_type"].ToString());
        _type = (BannerType)int.Parse(initData["link_type"].ToString());
        _link = initData["url_link"].ToString();
        _imgUrl = initData["url_img"].ToString();

        // DateTime.Parse uses the current culture, and a string it cannot read throws
        // FormatException.
        _openAt = DateTime.Parse(initData["schedule_from"].ToString());
        _closeAt = DateTime.Parse(initData["schedule_to"].ToString());

        _texture = texture;
    }

    /// <summary>
    /// 텍스쳐 정보 없는 생성자
    /// </summary>
    /// <param name="initData"></param>
    public BannerInfo(JsonData initData)
    {
        // Same parse as the other constructor; BannerTexture stays null until set.
        _position = (Position)int.Parse(initData["banner_type"].ToString());
        _type = (BannerType)int.Parse(initData["link_type"].ToString());
        _link = initData["url_link"].ToString();
        _imgUrl = initData["url_img"].ToString();

        _openAt = DateTime.Parse(initData["schedule_from"].ToString());
        _closeAt = DateTime.Parse(initData["schedule_to"].ToString());
    }

    public DateTime OpenAt
    {
        get
        {
            return _openAt;
        }
    }

    public DateTime CloseAt
    {
        get
        {
            return _closeAt;
        }
    }

    public BannerType BannerType
    {
        get
        {
            return _type;
        }
    }

    public string Link
    {
        get
        {
            return _link;
        }
    }

    public string ImgUrl
    {
        get
        {
            return _imgUrl;
        }
    }

    public Position BannerPosition
    {
        get
        {
            return _position;
        }
    }

    public Texture BannerTexture
    {
        get
        {
            return _texture;
        }
        set
        {
            _texture = value;
        }
    }

    /// <summary>
    /// 현재 시간 기준으로 해당 배너가 앞단에 나가야 하는가.
    /// </summary>
    public bool OnBanner 
    {
        get
        {
            DateTime cTime = DateTime.Now;

            // Both ends are inclusive: with a window of 10:00 to 12:00, a check at exactly 12:00
            // still returns true.
            return _openAt <= cTime && cTime <= _closeAt;
        }
    }
}
