/*
 * Loads localized strings from an XML text asset into a tag-to-language lookup, fills UI labels
 * and sprites from that lookup, and masks listed words in text split on spaces.
 * LangaugeController's Awake chooses the active language, deserializes the XML, and flattens it
 * into _words. It then reads the filter text assets line by line and groups those lines by first
 * character, which CheckFilterString relies on. Each lookup returns the key itself when the tag or
 * the current language is missing. The label and sprite components read
 * LangaugeController.Instance and _langaugeType directly, so the controller's Awake must run
 * before theirs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;

#region Wordping Data Object

public partial class LangaugeController : MonoBehaviour
{
	/// <summary>
	/// Filled from the XML in Awake and read only by Finalize to build _words.
	/// </summary>
	public LangaugeControllerData _datas = null;
	public TextAsset _langaugeDataTextAsset = null;
	public Font[] fonts = null;
	public TextAsset[] _filterTextAssets = null;

	/// <summary>
	/// Every line of every filter asset, empty lines included; AddFilterText skips the empty ones
	/// when grouping.
	/// </summary>
	public List<string> _filterTexts = new List<string>();

	/// <summary>
	/// Maps each tag to its text per language, with '|' already turned into a newline.
	/// </summary>
	public Dictionary<string, Dictionary<LangaugeType, string>> _words = new Dictionary<string, Dictionary<LangaugeType, string>>();
    /// <summary>
    /// Groups filter entries by their first character, so a token is only compared against entries
    /// that start with the same character as the token.
    /// </summary>
    private Dictionary<char, List<string>> _filterTextDic = new Dictionary<char, List<string>>();

	public LangaugeType _langaugeType = LangaugeType.Kor;

    private static AndroidJavaClass unityPlayerClass;

	#region Singletone
	
	public static LangaugeController Instance = null;
	
	void Awake()
	{
		// The first instance becomes Instance and survives scene loads; a later one removes only
		// this component, not its GameObject, and the rest of Awake still runs for it.
		if( Instance == null )
		{
			Instance = this;
			DontDestroyOnLoad( gameObject );
		}
		else if( Instance != this )
		{
			Destroy( this );
		}

		S2PlayerPrefs.SetInt ("Language_Type", (int)LangaugeType.Kor);

		int langType = S2PlayerPrefs.GetInt( "Language_Type", (int)LangaugeType.Kor );

		// A stored value other than NotSet is used as is. NotSet reads the Android activity's
		// "languageType" string, where "ko" gives Kor and any other value gives Eng.
		if( langType != (int)LangaugeType.NotSet ) 
        {
            _langaugeType = (LangaugeType)langType;
        }
        else
        {
            //현재 UnityPlayer class의 객체를 만들어 놓고 뒤에선 이것만 호출한다.
            if (unityPlayerClass == null)
            {
                unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            //UnityPlayer클래스에서 currentActivty를 가져옮
            AndroidJavaObject currActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            string ip = currActivity.Get<string>("languageType");
            Debug.Log("androidLanguage: " + ip);
            if (ip.Equals("ko"))
            {
                _langaugeType = LangaugeType.Kor;
            }
            else
            {
                _langaugeType = LangaugeType.Eng;
            }
        }

		using( StringReader reader = new StringReader( _langaugeDataTextAsset.text ) )
		{
			XmlSerializer serializer = new XmlSerializer( typeof( LangaugeControllerData ) );
			_datas = serializer.Deserialize( reader ) as LangaugeControllerData;
		}


		// Order matters here: Finalize needs _datas, and AddFilterText needs the lines that
		// LoadTextFile collects.
		Finalize();

        LoadTextFile();
        AddFilterText();
	}
	
	void OnDestroy()
	{
		// Clears Instance only when this object owns it, so destroying a duplicate leaves the live
		// singleton in place.
		if( Instance != null && Instance.Equals( this ) ) 
		{
			Instance = null;
		}
	}
	
	#endregion

    void AddFilterText()
    {
        foreach (string filterText in _filterTexts)
        {
            if (string.IsNullOrEmpty(filterText))
            {
                continue;
            }

            // For example, "abc" and "axe" both go into the list under 'a'.
            if (_filterTextDic.ContainsKey(filterText[0]))
            {
                _filterTextDic[filterText[0]].Add(filterText);
            }
            else
            {
                _filterTextDic.Add(filterText[0], new List<string>());
                _filterTextDic[filterText[0]].Add(filterText);
            }
        }
    }

	/// <summary>
	/// Splits on single spaces and rebuilds the text with a space before each non-empty token. For
	/// msg "ab cd" with filter entry "ab", the token "ab" becomes " **" and "cd" stays as is,
	/// giving "  ** cd". An empty or all-space msg returns string.Empty, and a null msg throws from
	/// Split.
	/// </summary>
	public string CheckFilterString (string msg)
	{
		string returnMsg = string.Empty;
		string[] words = msg.Split (' ');

		foreach (string check in words)
		{
			if (string.IsNullOrEmpty (check))
            {
                continue;
            }

            string word = check;
            char startChar = check[0];

            if (_filterTextDic.ContainsKey(startChar))
			{
				foreach (string test in _filterTextDic [startChar])
				{
                    // A token matches when an entry contains it, equals it, or is contained in it.
                    // The token "a" therefore matches the entry "ab", although the Replace below
                    // then leaves it unchanged.
                    if (test.Contains (word) || test.Equals (word) || check.Contains (test))
                    {
						// A multi-word entry is split so each piece is starred on its own, with
						// stars matching its length. Each piece processed also adds one more
						// leading space to the token.
						string[] words2 = test.Split (' ');

						if (words2.Length > 0)
						{
							for (int i=0; i<words2.Length; i++) 
							{
								string rep = string.Empty;
								for (int j=0, max=words2[i].Length; j<max; j++)
                                {
                                    rep += "*";
                                }

                                word = word.Replace(words2[i], rep);
                                word = word.Insert(0, " ");
                            }
						}
						else
						{
							string rep = string.Empty;
							for (int i=0, max=test.Length; i<max; i++)
                            {
                                rep += "*";
                            }

                            word = word.Replace(test, rep);
                            word = word.Insert(0, " ");
						}
					}
				}
			}

            returnMsg += " " + word;
		}

		return returnMsg;
	}

    void LoadTextFile()
    {
        // Each asset adds one entry per line, in array order.
        for (int i = 0; i < _filterTextAssets.Length; i++)
        {
            StringReader reader = new StringReader(_filterTextAssets[i].text);

            string line = reader.ReadLine();

            while (line != null)
            {
                _filterTexts.Add(line);
                line = reader.ReadLine();
            }

            reader.Close();
        }
    }

	/// <summary>
	/// Finalize this instance.
	/// </summary>

	void Finalize()
	{
		// Builds one language-to-text dictionary per tag from the deserialized groups and skips
		// null groups and null words.
		foreach( var gws in _datas.Strings )
		{
			if( null != gws )
			{
				var dic = new Dictionary<LangaugeType, string>();
				
				foreach( var lwi in gws.Words )
				{
					if( null != lwi ) 
					{
						// A repeated locale inside one tag makes this Add throw ArgumentException;
						// only the tag insertion below is inside the try.
						dic.Add( lwi.localeType, lwi.word.Replace( "|", "\n" ) );
					}
				}

				// A repeated tag throws ArgumentException here, which is swallowed, so the first
				// occurrence wins.
				try
				{
					_words.Add( gws.tag, dic ) ;
				}
				catch(ArgumentException)
				{

				}
			}
		}
	}

	public string GetText( string key )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) ) return _words[ key ][ _langaugeType ];
		else return key;
	}

	/// <summary>
	/// hasKey lets callers tell a real translation from the key echoed back as the fallback.
	/// </summary>
	public string GetText( string key, ref bool hasKey )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) ) 
		{
			hasKey = true;
			return _words[ key ][ _langaugeType ];
		}
		else 
		{
			hasKey = false;
			return key;
		}
	}

	#region RecoverText

	public string GetRecoverText( string key, int purchaseSoulStone, string targetText )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) )
		{
			StringBuilder recoverText = new StringBuilder();
			
			// These names map to Korean text whatever the current language is. With the template
			// "Use {0} for {1}", 5 and "Stamina" give "Use 5 for 스테미나".
			if( targetText.Equals("Stamina") )
			{
				targetText = "스테미나";
			}
			else if( targetText.Equals("TeamCost") )
			{
				targetText = "팀 코스트";
			}
			
			// The template uses {0} for the soul stone count and {1} for the target name.
			recoverText.AppendFormat(_words[ key ][ _langaugeType ], purchaseSoulStone, targetText);
			
			return recoverText.ToString();
		}
		
		return key;
	}

	public string GetTeamCostRecoverText( string key, int purchaseSoulStone, int addCostCount, string targetText )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) )
		{
			StringBuilder recoverText = new StringBuilder();
			
			if( targetText.Equals("Stamina") )
			{
				targetText = "스테미나";
			}
			else if( targetText.Equals("TeamCost") )
			{
				targetText = "팀 코스트";
			}
			
			// With SumTeamCost 12 and MaxTeamCost 30, this gives "팀 코스트 : 12 / 30".
			string teamCostText = "팀 코스트 : " + DataController.Instance.Player.CurrentDeck.SumTeamCost + " / " + DataController.Instance.Player.MaxTeamCost;          
			
			// The placeholders are {0} soul stones, {1} target name, {2} added cost count and {3}
			// the team cost line.
			recoverText.AppendFormat(_words[ key ][ _langaugeType ], purchaseSoulStone, targetText, addCostCount, teamCostText);
			
			return recoverText.ToString();
		}
		
		return key;
	}

	public string GetChatacterRecoverText( string key, int purchaseSoulStone, string targetText )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) )
		{
			StringBuilder recoverText = new StringBuilder();
			
			// Only "Gacha" is renamed here; any other target passes through unchanged.
			if( targetText.Equals("Gacha") )
			{
				targetText = "뽑기";
			}
			
			recoverText.AppendFormat(_words[ key ][ _langaugeType ], purchaseSoulStone, targetText);
			
			return recoverText.ToString();
		}
		
		return key;
	}

	public string GetSoulPointRecoverText( string key, int purchaseSoulStone, string targetText )
	{
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) )
		{
			StringBuilder recoverText = new StringBuilder();
			
			if( targetText.Equals("Gacha") )
			{
				targetText = "뽑기";
			}
			
			recoverText.AppendFormat(_words[ key ][ _langaugeType ], purchaseSoulStone, targetText);
			
			return recoverText.ToString();
		}
		
		return key;
	}

	#endregion


	public string GetAddInvenToryText( string key, int purchaseSoulStone, int addInvenToryCount )
	{
		string inven = string.Empty;
		
		if( _words.ContainsKey( key ) && _words[ key ].ContainsKey( _langaugeType ) )
		{
			StringBuilder recoverText = new StringBuilder();
			
			// The label is Korean only for Kor; every other language gets "Inventory".
			if( _langaugeType == LangaugeType.Kor )
			{
				inven = "보관함";
			}
			else
			{
				inven = "Inventory";
			}
			
			// No space separates the label from the count, so Eng with 12 monsters and a maximum
			// of 50 gives "Inventory12 / 50".
			string invenCountText = inven + DataController.Instance.Player.Monsters.Count.ToString() + " / "  + DataController.Instance.Player.MaxMonsterBox.ToString();   
			
			// The placeholders are {0} soul stones, {1} added slots and {2} the inventory count
			// line.
			recoverText.AppendFormat(_words[ key ][ _langaugeType ], purchaseSoulStone, addInvenToryCount, invenCountText);
			
			return recoverText.ToString();
		}
		
		return key;
	}

}

#endregion

#region OldWordpingController

/// <summary>
/// Holds the language a setting applies to; subclasses add label or sprite settings.
/// </summary>
[System.Serializable]
public class LocalizationInfo
{
	public LangaugeType langType;
}

[System.Serializable]
public class LocalizationLabelInfo : LocalizationInfo
{
	public FontType fontType;
	public int fontSize;
	public UILabel.Overflow overflow;
	public Vector2 spacing;
}

/// <summary>
/// Translates every label under this object by using each label's current text as the key.
/// </summary>
public class LocalLanguageController : MonoBehaviour 
{
	public LocalizationLabelInfo[] localizationInfos;

	void Start () 
	{
		ChangeLanguage( transform );
	}
	
	void Update () 
	{

	}
    /// <summary>
    /// On first activation, OnEnable runs before Start, so the tree is walked twice. The second
    /// pass looks up text that is already translated, and GetText returns it unchanged unless it is
    /// itself a key.
    /// </summary>
    void OnEnable()
    {
        ChangeLanguage(transform);
    }
	/// <summary>
	/// Visits descendants depth first and skips the transform it is given.
	/// </summary>
	void ChangeLanguage( Transform parentTransFrom )
	{
		for( int i = 0; i < parentTransFrom.childCount; i++ )
		{
			Transform childTranform = parentTransFrom.GetChild( i );
			UILabel target = childTranform.GetComponent<UILabel>();

			// Labels tagged "DontChangeText" keep their text.
			if( target != null && target.tag != "DontChangeText" )
			{
				Change( target, target.text );
			}

			ChangeLanguage( childTranform );
		}
	}

	#region Configure

	/// <summary>
	/// Editor menu action: index 0 is the Kor preset and index 1 the Eng preset, matching the index
	/// Test picks in LocalizationLabelObject.
	/// </summary>
	[ContextMenu("Initialize")]
	void Initialize()
	{
		localizationInfos = new LocalizationLabelInfo[2];
		localizationInfos[ 0 ] = GetKorLangInfoPreset();
		localizationInfos[ 1 ] = GetEngLangInfoPreset();
	}

	LocalizationLabelInfo GetKorLangInfoPreset()
	{
		var instance = new LocalizationLabelInfo();
		instance.langType = LangaugeType.Kor;
		instance.fontType = FontType.NanumBarunGothic;
		instance.fontSize = 20;
		instance.overflow = UILabel.Overflow.ResizeFreely;
		instance.spacing = Vector2.zero;

		return instance;
	}

	LocalizationLabelInfo GetEngLangInfoPreset()
	{
		var instance = new LocalizationLabelInfo()
		{
			langType = LangaugeType.Eng,
			fontType = FontType.ErasB,
			fontSize = 18,
			overflow = UILabel.Overflow.ResizeFreely,
			spacing = new Vector2( -1f, 0f )
		};
		
		return instance;
	}

	#endregion

	[ContextMenu("Change")]	
	public void Change( UILabel target, string key )
	{
		int lang = 0;
		// Reads LangaugeController.Instance, so the controller must already exist when this runs.
		switch( LangaugeController.Instance._langaugeType )
		{
			case LangaugeType.Kor:
			{
				lang = 0;
			}break;
			case LangaugeType.Eng:
			{
				lang = 1;
			}break;
		}
		
		bool haskey = false;
		
		target.text = LangaugeController.Instance.GetText( key, ref haskey );
	}
}

#endregion

#region Wordping Controller

/// <summary>
/// Sets one label's text from a fixed key and applies font size, overflow and spacing from the
/// preset for the current language.
/// </summary>
public class LocalizationLabelObject : MonoBehaviour 
{
	public string key;
	public UILabel target;
	public LocalizationLabelInfo[] localizationInfos;

	void Start () 
	{
		Test();
	}

	#region Configure

	[ContextMenu("Initialize")]
	void Initialize()
	{
		localizationInfos = new LocalizationLabelInfo[2];
		localizationInfos[ 0 ] = GetKorLangInfoPreset();
		localizationInfos[ 1 ] = GetEngLangInfoPreset();

		if( target == null )
		{
			target = gameObject.GetComponent<UILabel>();
		}
	}

	LocalizationLabelInfo GetKorLangInfoPreset()
	{
		var instance = new LocalizationLabelInfo();
		instance.langType = LangaugeType.Kor;
		instance.fontType = FontType.NanumBarunGothic;
		instance.fontSize = 20;
		instance.overflow = UILabel.Overflow.ResizeFreely;
		instance.spacing = Vector2.zero;
		
		return instance;
	}
	
	LocalizationLabelInfo GetEngLangInfoPreset()
	{
		var instance = new LocalizationLabelInfo()
		{
			langType = LangaugeType.Eng,
			fontType = FontType.ErasB,
			fontSize = 18,
			overflow = UILabel.Overflow.ResizeFreely,
			spacing = new Vector2( -1f, 0f )
		};
		
		return instance;
	}

	#endregion

	[ContextMenu("Test")]
	public void Test()
	{
		int lang = 0;
		// Kor picks 0 and Eng picks 1. Any other language keeps 0 and gets the Kor preset, and
		// localizationInfos needs both entries that Initialize creates.
		switch( LangaugeController.Instance._langaugeType )
		{
			case LangaugeType.Kor:
			{
				lang = 0;
			}break;
			case LangaugeType.Eng:
			{
				lang = 1;
			}break;
		}

		target.text = LangaugeController.Instance.GetText( key );
		target.fontSize = localizationInfos[ lang ].fontSize;
		target.overflowMethod  = localizationInfos[ lang ].overflow;
		// Spacing is truncated to int, so the Eng preset's -1f becomes -1.
		target.spacingX = ( int )localizationInfos[ lang ].spacing.x;
		target.spacingY = ( int )localizationInfos[ lang ].spacing.y;
	}
}

#endregion

#region SpriteController

[System.Serializable]
public class LocalizationSpriteInfo : LocalizationInfo
{
	public string prefix;
}

/// <summary>
/// Swaps a sprite to its language-specific variant in Awake, which needs LangaugeController's Awake
/// to have run already.
/// </summary>
public class LocalizationSpriteObject : MonoBehaviour 
{
	public string key;
	public UISprite target;

	void Awake () 
	{
		Test();
	}

	#region Configure

	[ContextMenu("Initialize")]
	void Initialize()
	{
		if( target == null )
		{
			target = gameObject.GetComponent<UISprite>();
		}
	}

	#endregion

	[ContextMenu("Test")]
	public void Test()
	{
		// Key "btn_start" with Kor gives "btn_start_KOR", since the enum name is uppercased.
		target.spriteName = key + "_" + LangaugeController.Instance._langaugeType.ToString().ToUpper();
	}
}

#endregion
