/*
 * One entry of the help list. It stores a step, title and subtitle. Clicking it swaps the popup's
 * title list for the sub view, scales the sub view in from zero and passes it the title and
 * subtitle.
 */
using UnityEngine;

//도움말 목록을 이루는 요소
public class GameHelpObject : MonoBehaviour
{
	//번호
	public int _step;
	
	//제목
	public UILabel _title;	
	
	//부제
	public UILabel _subTitle;
    
	//버튼
	public UIButtonMessage _titleClick;	

	//타입
	public GameHelpUiType _type;

	private GameHelpPopUI _gameHelpPopupUi;
	
	//초기화
	private void Start ()
	{
		// Routes the button's message to OnItemClick on this object. The popup lookup is cached
		// here so clicks need no lookup.
		_titleClick.target = gameObject;
		_titleClick.functionName = "OnItemClick";	
		_gameHelpPopupUi = PopUpLogic.Instance.GetSubMenu( PopUpMenu.GameHelp ).GetComponent<GameHelpPopUI>();
	}
	
	//갱신
	private void Update ()
	{
	}
	
	//설정
	public void Set ( int step , string title , string subTitle , GameHelpUiType type )
	{
		// Values are taken only while _type is None, so once a type other than None is stored,
		// later calls change nothing.
		if( _type == GameHelpUiType.None )
		{
			_step = step;
			_title.text = title;
			_type = type;
			_subTitle.text = subTitle;
	        return;			
		}
	}

	//눌림 처리
	private void OnItemClick ()
	{
        // Only entries whose type is None respond to clicks.
        if ( _type == GameHelpUiType.None )
        {
		_gameHelpPopupUi._titleScrollView.gameObject.SetActive( false );
		_gameHelpPopupUi._gameHelpSubUi.gameObject.SetActive( true );
		_gameHelpPopupUi._gameHelpSubUi._backButton.gameObject.SetActive( true );
		
		_gameHelpPopupUi._gameHelpSubUi._tweenScale.from =Vector3.zero;
		_gameHelpPopupUi._gameHelpSubUi._tweenScale.to = Vector3.one;
		_gameHelpPopupUi._gameHelpSubUi._tweenScale.ResetAndBegin ();
		_gameHelpPopupUi._gameHelpSubUi._backButton.transform.localScale = Vector3.one;
        	
        	_gameHelpPopupUi._gameHelpSubUi.Set( _title.text , _subTitle.text );
        }
		
	}
}
