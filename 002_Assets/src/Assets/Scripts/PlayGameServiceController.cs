/*
 * Loads achievement definitions from an XML text asset and groups them by achievement type.
 * UpdateAchiveMent then unlocks or increments every achievement mapped to a reported type through
 * Play Game Services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class AchiveData
{
    public List<PlayGameAchiveInfo> achiveDatas;
}

public class PlayGameServiceController : MonoBehaviour
{
    public static PlayGameServiceController _instance;
    public AchiveData _datas;
    public TextAsset _achiveDatas;
    private Dictionary<AchiveType, List<PlayGameAchiveInfo>> _achiveDic = new Dictionary<AchiveType, List<PlayGameAchiveInfo>>();
    
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        DontDestroyOnLoad(this);

        // _achiveDatas must be assigned, because it is read on every Awake. Entries keep their
        // file order within each type's list.
        StringReader parser = new StringReader(_achiveDatas.text);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(AchiveData));
        _datas = (AchiveData)xmlSerializer.Deserialize(parser);

        foreach (PlayGameAchiveInfo data in _datas.achiveDatas)
        {
            if (_achiveDic.ContainsKey(data.achiveType) == false)
            {
                _achiveDic.Add(data.achiveType, new List<PlayGameAchiveInfo>());
                _achiveDic[data.achiveType].Add(data);                
            }
            else
            {
                _achiveDic[data.achiveType].Add(data);   
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (_instance != null && _instance.Equals(this))
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Ignored when the player is not signed in or a tutorial is running. One-shot entries are
    /// unlocked, and the rest advance by 1 step per call.
    /// </summary>
    public void UpdateAchiveMent(AchiveType achiveType)
    {
        if (PlayGameServices.isSignedIn() == false)
        {
            return;
        }

        if (TutorialController.Instance != null && TutorialController.Instance.OnTutorial)
        {
            return;
        }

        if (_achiveDic.ContainsKey(achiveType))
        {
            foreach (PlayGameAchiveInfo info in _achiveDic[achiveType])
            {      
                if (info.isOne)
                {
                    PlayGameServices.unlockAchievement(info.id, true);
                }
                else
                {
                    PlayGameServices.incrementAchievement(info.id, 1);
                }
            }
        }
    }
}
