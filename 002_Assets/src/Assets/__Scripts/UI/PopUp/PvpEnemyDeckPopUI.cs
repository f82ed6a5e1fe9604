/*
 * Shows an enemy PvP team: name, rank, total attack, HP and wins, plus one thumbnail per filled
 * deck slot. It runs in one of two modes, chosen by the Set overloads. LeaderDeck is the full,
 * challengeable view. PvpRankingDeck is a shorter view with _root hidden and both colliders off.
 * The two properties clear each other, so at most one mode is held; SetUI and UpdateUI branch on
 * the mode that is set, and OutUI clears both.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpEnemyDeckPopUI : BasePopUpUI {

    public UILabel _teamName;
    public UILabel _pvpRank;
    public UILabel _totalWin;
    public UILabel _totalAtk;
    public UILabel _totalHp;

    public UISprite _backGround;

    public BoxCollider _collder1;
    public BoxCollider _collder2;

    public GameObject _root;

    public List<PvpThumbObject> _enemyDecks = new List<PvpThumbObject>();

    public UIButtonMessage _nextButton;
    public UIButtonMessage _challangeButton;

    // 원래 유저 리더 인데, 팀팝업 때문에 랭킹리더를 사용 하기도 함..
    EnemyPlayerInfo _leaderDeck;
    // 랭킹 상위 친구 덱
    EnemyPlayerInfo _pvpRankingDeck;

    /// <summary>
    /// Setting either property nulls the other, so SetUI's leader branch wins only when the last
    /// Set call was the single-argument one.
    /// </summary>
    public EnemyPlayerInfo LeaderDeck {
        get { return _leaderDeck; }
        set {
            _pvpRankingDeck = null;
            _leaderDeck = value;
        }
    }

    public EnemyPlayerInfo PvpRankingDeck {
        get { return _pvpRankingDeck; }
        set {
            _leaderDeck = null;
            _pvpRankingDeck = value;
        }
    }

    void Start() {
        _nextButton.target = gameObject;
        _nextButton.functionName = "OnNextClick";

        _challangeButton.target = gameObject;
        _challangeButton.functionName = "OnChallangeClick";
    }

    /// <summary>
    /// Stores the leader's rank and deck in shared state before EnterPvpBattleClientVersion, which
    /// is given only the user id. Reads LeaderDeck, so it relies on leader mode.
    /// </summary>
    void OnChallangeClick() {
        CommonValue.EnemyRank = LeaderDeck.PvpRank;
        DataController.Instance.EnemyLeaderDeck = LeaderDeck;

        PvpMenuLogic.Instance.EnterPvpBattleClientVersion(LeaderDeck.UserId);
    }

    void OnNextClick() {
        PopUpLogic.Instance.ClosePopUp();
    }

    public override void SetUI() {
        if (LeaderDeck != null)
        {
            // 버튼 핸들러 없어진 팀 팝업으로 초기 값이라고 할 수 있음

            transform.FindChild("Popup").GetComponent<UISprite>().SetDimensions(522, 462);

            // start에서 불러도 무시 된다... 
            _root.SetActive(true);

            // Indexes Monsters with the same i as the thumbnails, so Monsters needs at least as
            // many entries as _enemyDecks. A null entry hides its thumbnail; the colliders and
            // background are turned on only once a filled slot is found.
            for (int i = 0; i < _enemyDecks.Count; ++i) {
                if (LeaderDeck.PvpDeck.Monsters[i] == null) {
                    _enemyDecks[i].gameObject.SetActive(false);
                }
                else {
                    _collder1.enabled = true;
                    _collder2.enabled = true;
                    _backGround.gameObject.SetActive(true);

                    _enemyDecks[i].gameObject.SetActive(true);
                    _enemyDecks[i].SetThumb(LeaderDeck.PvpDeck.Monsters[i]);
                }
            }
        }
        else if (PvpRankingDeck != null)
        {
            // Ranking mode shrinks the pop-up height from 462 to 280, hides _root and switches
            // both colliders off, so the challenge part is neither shown nor clickable.
            transform.FindChild("Popup").GetComponent<UISprite>().SetDimensions(522, 280);

            _root.SetActive(false);
            _backGround.gameObject.SetActive(true);

            _collder1.enabled = false;
            _collder2.enabled = false;

            for (int i = 0; i < _enemyDecks.Count; ++i) {
                if (PvpRankingDeck.PvpDeck.Monsters[i] == null) {
                    _enemyDecks[i].gameObject.SetActive(false);
                }
                else {
                    _enemyDecks[i].gameObject.SetActive(true);
                    _enemyDecks[i].SetThumb(PvpRankingDeck.PvpDeck.Monsters[i]);
                }
            }
        }

        base.SetUI();
    }

    /// <summary>
    /// index is zero-based and shown plus one, so 0 shows rank 1. Setting PvpRankingDeck clears
    /// LeaderDeck.
    /// </summary>
    public void Set(EnemyPlayerInfo deck, int index) {
        index++;

        PvpRankingDeck = deck;
        _teamName.text = deck.Nickname.ToString();
        _pvpRank.text = index.ToString();
        _totalAtk.text = deck.PvpDeck.GetTotalDamage().ToString();
        _totalHp.text = deck.PvpDeck.GetTotalHp().ToString();
        _totalWin.text = deck.PvpTotalWin.ToString();
    }

    /// <summary>
    /// Leader mode shows the deck's own PvpRank rather than a list position.
    /// </summary>
    public void Set(EnemyPlayerInfo deck) {
        LeaderDeck = deck;

        _teamName.text = deck.Nickname;
        _pvpRank.text = deck.PvpRank.ToString();
        _totalAtk.text = deck.PvpDeck.GetTotalDamage().ToString();
        _totalHp.text = deck.PvpDeck.GetTotalHp().ToString();
        _totalWin.text = deck.PvpTotalWin.ToString();
    }

    /// <summary>
    /// Refreshes only the thumbnails. Size, colliders and labels stay as SetUI and Set left them.
    /// </summary>
    public override void UpdateUI() {
        if (LeaderDeck != null)
        {
            for (int i = 0; i < _enemyDecks.Count; ++i) {
                if (LeaderDeck.PvpDeck.Monsters[i] == null) {
                    _enemyDecks[i].gameObject.SetActive(false);
                }
                else {
                    _enemyDecks[i].gameObject.SetActive(true);
                    _enemyDecks[i].SetThumb(LeaderDeck.PvpDeck.Monsters[i]);
                }
            }
        }
        else if (PvpRankingDeck != null)
        {
            for (int i = 0; i < _enemyDecks.Count; ++i) {
                if (PvpRankingDeck.PvpDeck.Monsters[i] == null) {
                    _enemyDecks[i].gameObject.SetActive(false);
                }
                else {
                    _enemyDecks[i].gameObject.SetActive(true);
                    _enemyDecks[i].SetThumb(PvpRankingDeck.PvpDeck.Monsters[i]);
                }
            }
        }
    }

    /// <summary>
    /// Each property setter nulls both fields, so after this neither mode is active.
    /// </summary>
    public override void OutUI() {
        LeaderDeck = null;
        PvpRankingDeck = null;

        base.OutUI();
    }

    public void OtherClick() {
        PopUpLogic.Instance.ClosePopUp();
    }
}
