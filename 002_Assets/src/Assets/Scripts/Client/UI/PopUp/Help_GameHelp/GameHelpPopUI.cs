/*
 * Builds the help title list from DataController.Instance.Helps the first time SetUI runs and
 * leaves it in place on later calls.
 */
using UnityEngine;

public class GameHelpPopUI : BasePopUpUI
{
    public UIScrollView _subScrollView;
    public UIScrollView _titleScrollView;
    public GameHelpSubUI _gameHelpSubUi;
    public UIGrid _titleGrid;
    public GameObject _helpObject;

    bool _isFirst = false;
    public override void SetUI()
    {
        base.SetUI();
        if (_isFirst)
        {
            // _isFirst is true after the first build, so reopening the popup adds no duplicate
            // entries.
            return;
        }

        foreach(var helpInfo in DataController.Instance.Helps)
        {
            GameObject temp = Instantiate(_helpObject) as GameObject;
            temp.transform.parent = _titleGrid.transform;
            temp.transform.localPosition = new Vector3(0,0,-5);
            temp.transform.localScale = Vector3.one;

            GameHelpObject obj = temp.GetComponent<GameHelpObject>();
            obj.Set(helpInfo._step, helpInfo._title, helpInfo._subTitle ,GameHelpUiType.Main);
        }

        _isFirst = true;
        _titleGrid.Reposition();
    }


    public override void OnClickFirstButton()
    {
        // The first button opens the Help popup instead of running the base behaviour.
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.Help);
    }

}
