/*
 * Holds one PvP turn's player and enemy action arrays from the server and hands out the pair at
 * ActionIndex. Callers advance ActionIndex themselves, and the two arrays may differ in length.
 */
using LitJson;

/// <summary>
/// 서버가 정한 pvp 한 턴의 행동 목록. {"player":[행동...], "enemy":[행동...]}
/// ActionIndex 번째 행동을 차례로 꺼낸다.
/// </summary>
public class PvpTurnInfo
{
    private int _turn;
    private int _actionIndex;
    private JsonData _playerActions;
    private JsonData _enemyActions;

    public PvpTurnInfo(int turn, JsonData initData)
    {
        Turn = turn;
        ActionIndex = 0;
        _playerActions = initData["player"];
        _enemyActions = initData["enemy"];
    }

    public int Turn
    {
        get
        {
            return _turn;
        }
        set
        {
            _turn = value;
        }
    }

    public int ActionIndex
    {
        get
        {
            return _actionIndex;
        }
        set
        {
            _actionIndex = value;
        }
    }

    public bool IsLastAction
    {
        get
        {
            // True only once the index has passed both arrays; with 3 player and 2 enemy actions
            // it becomes true from index 3.
            return ActionIndex >= _playerActions.Count && ActionIndex >= _enemyActions.Count;
        }
    }

    public PvpActionInfo NextPlayerActionInfo
    {
        get
        {
            // Each read builds a new PvpActionInfo. Past this side's end it returns null, while
            // the other side may still have actions.
            return ActionIndex < _playerActions.Count ? new PvpActionInfo(_playerActions[ActionIndex]) : null;
        }
    }

    public PvpActionInfo NextEnemyActionInfo
    {
        get
        {
            return ActionIndex < _enemyActions.Count ? new PvpActionInfo(_enemyActions[ActionIndex]) : null;
        }
    }
}
