/*
 * Describes one loading screen entry read from JSON: its type, sprite name, font color and a tip
 * in the current language. Type 1 entries also carry a character index and a nickname.
 */
using UnityEngine;

public class LoadingCutSceneInfo
{
    public LoadingCutSceneInfo(LitJson.JsonData initData)
    {
        LoadingType = initData["loading_type"].ToInt();
        SpriteName = initData["sprite_name"].ToString();
        FontColor = initData["font_color"].ToString();
        // tip의 경우 줄바꿈 대신 | 를 사용
        if( LangaugeController.Instance._langaugeType == LangaugeType.Kor )
            Tip = initData["tip"].ToString().Replace("|", "\n");
        else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
            Tip = initData["tip_eng"].ToString().Replace("|", "\n");

        // With a language other than Korean or English, Tip stays null. Only type 1 reads extra
        // fields; type 0 and any other type leave MonsterIndex at 0 and MonsterNickname null.
        switch (LoadingType)
        {
            case 0: // spirit loading

                break;
            case 1: // spirit intro
                MonsterIndex = initData["character_index"].ToInt();
                // The nickname read first is replaced by the language-specific one, so it remains
                // only when the language is neither Korean nor English.
                MonsterNickname = initData["character_nickname"].ToString();
                if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
                    MonsterNickname = initData["character_nickname"].ToString();
                else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
                    MonsterNickname = initData["character_nickname_eng"].ToString();
                break;
        }
    }

    private int _loadingType;
    public int LoadingType
    {
        get { return _loadingType; }
        set { _loadingType = value; }
    }
    private string _spriteName;
    public string SpriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }
    private string _tip;
    public string Tip
    {
        get { return _tip; }
        set { _tip = value; }
    }
    private string _fontColor;
    public string FontColor
    {
        get { return _fontColor; }
        set { _fontColor = value; }
    }
    private int _monsterIndex;
    public int MonsterIndex
    {
        get { return _monsterIndex; }
        set { _monsterIndex = value; }
    }
    private string _monsterNickname;
    public string MonsterNickname
    {
        get { return _monsterNickname; }
        set { _monsterNickname = value; }
    }
}
