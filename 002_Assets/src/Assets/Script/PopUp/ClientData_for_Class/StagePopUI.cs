/*
 * Lists the stages of the act in BattleMenuLogic.ActId. SetUI fills the act header, reuses the
 * stage thumbnails, creates more from _stageItem when the act has more stages, and gives each
 * thumbnail a scroll position. The scroll view and table are reset in the next Update, through a
 * flag that SetUI sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class StagePopUI : BasePopUpUI {
    public UILabel _actNo;
    public UILabel _actName;
    public UISprite _actIcon;

    public UIScrollView _scrollView;
    public GameObject _stageItem;
    public StageThumbObject _currentStage;
    public List<StageThumbObject> _stageThumbObects = new List<StageThumbObject>();
    public UITable _uitable;

    private bool _isScrollReset;

    void Awake() {
    }

    void Start() {
        _currentStage = null;
    }

    void Update() {
        if (_isScrollReset) {
            _isScrollReset = false;
            _scrollView.ResetPosition();
            _uitable.Reposition();
        }
    }

    public override void SetUI() {
        int totCnt = 0;
        string actId = BattleMenuLogic.ActId;
        ActInfo info = DataController.Instance.GetActInfo(actId);
        // The act number is the part of the act id taken by Slice(3, 4), padded to two digits.
        _actNo.text = actId.ToInt().Slice(3, 4).ToString("00"); ;
        _actIcon.spriteName = info.SpriteIndex.ToString();
        _actName.text = info.Name;

        int maxCount = info.Stages.Count - 1;
        // Thumbnails past the act's stage count are hidden rather than destroyed, so the list only
        // grows.
        for (int i = 0; i < _stageThumbObects.Count; i++) {
            if (i > maxCount) {
                _stageThumbObects[i].gameObject.SetActive(false);
            }
            else {
                totCnt++;
                _stageThumbObects[i].gameObject.SetActive(true);
                _stageThumbObects[i].SetStageInfo(info.Stages[i]);
            }
        }

        int count = info.Stages.Count - _stageThumbObects.Count;
        if (count > 0) {
            for (int i = _stageThumbObects.Count; i < info.Stages.Count; i++) {
                totCnt++;
                GameObject newStageObj = Instantiate(_stageItem) as GameObject;
                newStageObj.transform.parent = _uitable.transform;
                newStageObj.transform.localPosition = Vector3.one;
                newStageObj.transform.localScale = Vector3.one;
                // Names follow the list count, so the third thumbnail is named StagePrefab_02.
                newStageObj.name = "StagePrefab_" + _stageThumbObects.Count.ToString("00");
                StageThumbObject newThumb = newStageObj.GetComponent<StageThumbObject>();
                newThumb.SetStageInfo(info.Stages[i]);
                _stageThumbObects.Add(newThumb);
            }
        }

        // totCnt equals the stage count, so each visible thumbnail gets an even share: with 4
        // stages they get 0.25, 0.5, 0.75 and 1.0.
        float scrollNoSize = 1.0f / totCnt;
        for (int i = 0; i < _stageThumbObects.Count; i++) {
            if (_stageThumbObects[i].gameObject.activeSelf) {
                _stageThumbObects[i].scrollNo = scrollNoSize * (i + 1);
            }
        }

        // The reset waits until Update, so it happens after the new items are in place.
        _isScrollReset = true;

        base.SetUI();
    }
}
