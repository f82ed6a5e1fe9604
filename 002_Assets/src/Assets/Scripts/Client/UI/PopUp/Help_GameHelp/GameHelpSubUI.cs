/*
 * Shows one help topic's title and text. On back, it plays its scale tween to zero and returns to
 * the title list of the GameHelp popup that it finds in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameHelpSubUI : MonoBehaviour
{

    public TweenScale _tweenScale;
    public UIButtonMessage _backButton;
    public UILabel _title;
    public UILabel _subInfo;
    
    GameHelpPopUI _gameHelpPopupUi;

    // Use this for initialization
    void Start()
    {
        _backButton.target = gameObject;
        _backButton.functionName = "OnBackClick";
        
        // Looked up once in Start, so OnBackClick relies on the GameHelp submenu existing before
        // this object starts.
        _gameHelpPopupUi = PopUpLogic.Instance.GetSubMenu(PopUpMenu.GameHelp).GetComponent<GameHelpPopUI>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set(string title, string subInfo)
    {
        _title.text = title;
        _subInfo.text = subInfo;
    }

    void OnBackClick()
    {
        _tweenScale.from = Vector3.one;
        _tweenScale.to = Vector3.zero;
        _tweenScale.ResetAndBegin();
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        // Waits 0.3 s for the shrink tween, then resets the scroll position, hides this view and
        // its back button, and shows the title list.
        yield return new WaitForSeconds(0.3f);
        GetComponent<UIScrollView>().ResetPosition();
        gameObject.SetActive(false);
        _gameHelpPopupUi._gameHelpSubUi._backButton.gameObject.SetActive(false);
        _gameHelpPopupUi._titleScrollView.gameObject.SetActive(true);
    }


    public void OnFinished()
    {
        Debug.Log("OnFinished");
    }
}
