/*
 * Plays frame-by-frame sprite animations for a battle actor, and for a spirit layer drawn behind
 * it, by moving UV rects over textures split into a row-by-column grid. LoadSpriteSheet reads two
 * JSON sheets from Resources and sorts them by animation type. CurrentSpriteAnimationInfo then
 * indexes the sorted lists by the enum's integer value. SetAnimation chooses a status and resets
 * the frame counters, and Update advances frames each tick using per-frame durations until a
 * non-looping sequence ends. Subclasses fill in the virtual hooks and movement coroutines.
 */
using UnityEngine;
using UniLinq;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The integer value of each member is used as a list index into the sorted animation sheets, so
/// reordering or inserting members changes which sheet entry each status reads.
/// </summary>
public enum AnimationType {
    Intro,
    IntroBack,
    Idle,
    IdleCounter,
    IdleDodge,
    MoveForAttack,
    ClashAttack,
    DodgeBack,
    Attack,
    Skill,
    SkillDone,
    DamagedDodge,
    DamagedCrash,
    DamagedWeak,
    DamagedStrong,
    GroggyTrigger,
    Groggy,
    GroggyEnd,
    Die,
    Special,
    Victory,
    Augury,
    Intro2,
    MoveForward,
    MoveBackWard,
    Attacked,
    Dodge


}

public abstract class BaseActorUI : MonoBehaviour {

    /// <summary>
    /// Static and shared by every actor; both offset methods derive UV size and position from
    /// these, so the textures must use this grid.
    /// </summary>
    public static int row = 4, column = 4;

    public UITexture monsterTextures;
    public UITexture spirit;
    public Aura aura;

    public Vector3 moveTo;
    public AttackMoveType moveType;

    float _focusTime = 0;

    public float FocusTime{
        get{
            return _focusTime;
        }
        set{
            _focusTime = value;
        }
    }

    public float DurationForMove{
        get{
            // Takes the largest of three times: travel at 2500 units per second, the current
            // animation's TotalSendMessageTime, and a 0.16 s floor. For example, a distance of 500
            // gives 0.2 s, which wins over a TotalSendMessageTime of 0.1.
            return Mathf.Max(Vector3.Distance(gameObject.transform.localPosition, moveTo) / 2500, CurrentSpriteAnimationInfo.TotalSendMessageTime, 0.16f);
        }
    }

    public int actorIndex;
    
    TextAsset _spriteAnimationSheet;
    TextAsset _spiritSpriteAnimationSheet;

    public List<SpriteAnimationInfo> spriteAnimationInfos;
    public List<SpriteAnimationInfo> spiritSpriteAnimationInfos;

    public AnimationType _currentStatus;
    /// <summary>
    /// Gates all frame advancing in Update; SetAnimation sets it and a finished non-looping
    /// sequence clears it.
    /// </summary>
    public bool _onAnimationPlay = false;

    public AnimationType CurrentStatus{
        get{
            return _currentStatus;
        }
        set{
            _currentStatus = value;
        }
    }
    
    public int _currentUVIndexForMonster = 0;
    public float _uvElapsedTimeForMonster = 0;

    protected int _currentUVIndexForSpirit = 0;
    protected float _uvElapsedTimeForSpirit = 0;

    public SpriteAnimationInfo CurrentSpriteAnimationInfo{
        get{
            // Needs the sorted list to hold at least (int)_currentStatus + 1 entries, one per type
            // from Intro upward.
            return spriteAnimationInfos[(int)_currentStatus];
        }
    }

    public SpriteAnimationInfo CurrentSpiritSpriteAnimationInfo{
        get{
            return spiritSpriteAnimationInfos[(int)_currentStatus];
        }
    }

    public Vector3 cachedPosition;

    public string spriteSheetName;

    public virtual void InitActorUI(bool isActive){}
    public virtual void WaitForNextTurn(){}

    public virtual void Awake(){
    }

    public void LoadSpriteSheet(int monsterIndex){

        spriteAnimationInfos = new List<SpriteAnimationInfo>();
        // A monsterIndex of zero or below loads sheet suffix 0 without consulting DataController.
        _spriteAnimationSheet = Resources.Load("SpriteAnimationSheets/SpriteAnimationSheet_" + (monsterIndex > 0 ? DataController.Instance.Monsters[monsterIndex].MonsterSpriteSheetIndex : 0)) as TextAsset;

        JsonData resultJson = JsonMapper.ToObject(_spriteAnimationSheet.text);
        for(int i = 0; i < resultJson.Count; ++i)
        {
            spriteAnimationInfos.Add(new SpriteAnimationInfo(resultJson[i]));
        }
        
        // Sorting makes list position match the enum value that CurrentSpriteAnimationInfo indexes
        // by.
        spriteAnimationInfos = spriteAnimationInfos.OrderBy(l => l.AnimationType).ToList();
        
        spiritSpriteAnimationInfos = new List<SpriteAnimationInfo>();
        _spiritSpriteAnimationSheet = Resources.Load("SpriteAnimationSheets/SpiritSpriteAnimationSheet_" + (monsterIndex > 0 ? DataController.Instance.Monsters[monsterIndex].SpiritSpriteSheetIndex : 0)) as TextAsset;
        
        resultJson = JsonMapper.ToObject(_spiritSpriteAnimationSheet.text);
        for(int i = 0; i < resultJson.Count; ++i)
        {
            spiritSpriteAnimationInfos.Add(new SpriteAnimationInfo(resultJson[i]));
        }
        
        spiritSpriteAnimationInfos = spiritSpriteAnimationInfos.OrderBy(l => l.AnimationType).ToList();

        // Counters are reset with playback off; nothing animates until SetAnimation is called.
        _currentUVIndexForMonster = 0;
        _currentUVIndexForSpirit = 0;
        _onAnimationPlay = false;
    }

    public bool isTest;

    protected virtual void Update(){

        if(_onAnimationPlay){

            // A zero elapsed time marks a frame just entered, so the UV rect is set once per frame
            // instead of every tick.
            if(_uvElapsedTimeForMonster == 0){
                SetMonsterOffset(CurrentSpriteAnimationInfo._spriteSheet[_currentUVIndexForMonster]);
            }
            _uvElapsedTimeForMonster += Time.smoothDeltaTime;
            // _spriteTimingSheet holds one duration per entry of _spriteSheet, at the same index.
            if(_uvElapsedTimeForMonster >= CurrentSpriteAnimationInfo._spriteTimingSheet[_currentUVIndexForMonster]){
                _currentUVIndexForMonster++;
                _uvElapsedTimeForMonster = 0;
                if(_currentUVIndexForMonster >= CurrentSpriteAnimationInfo._spriteSheet.Length){
                    
                    if(CurrentSpriteAnimationInfo._isLoop){
                        _currentUVIndexForMonster = 0;
                    }else{
                        // The index is left equal to Length, but Update stops reading it until
                        // SetAnimation resets it.
                        _onAnimationPlay = false;
                    }
                }
            }

            // The spirit layer is optional and only advances when it has a texture.
            if(spirit != null && spirit.mainTexture != null){
                if(isTest) {
                    Debug.LogWarning((int)_currentStatus + ":" + _currentUVIndexForSpirit + ":" + CurrentSpiritSpriteAnimationInfo._spriteSheet.Length);
                }
                // Keeps the spirit rendered one depth below the monster.
                spirit.depth = monsterTextures.depth - 1;
                if(_uvElapsedTimeForSpirit == 0){
                    SetSpiritOffset(CurrentSpiritSpriteAnimationInfo._spriteSheet[_currentUVIndexForSpirit]);
                }
                _uvElapsedTimeForSpirit += Time.smoothDeltaTime;
                if(_uvElapsedTimeForSpirit >= CurrentSpiritSpriteAnimationInfo._spriteTimingSheet[_currentUVIndexForSpirit]){
                    _currentUVIndexForSpirit++;
                    _uvElapsedTimeForSpirit = 0;
                    if(_currentUVIndexForSpirit >= CurrentSpiritSpriteAnimationInfo._spriteSheet.Length){
                        if(CurrentSpiritSpriteAnimationInfo._isLoop){
                            _currentUVIndexForSpirit = 0;
                        }else{
                            // The play flag is shared, so a non-looping spirit sequence ending
                            // here also stops the monster's frames.
                            _onAnimationPlay = false;
                        }
                    }
                }
            }
        }

    }

    public virtual void SetAnimation(AnimationType animationType){
        _currentStatus = animationType;
        // Clears any local offset left on the texture child before the new status plays.
        monsterTextures.transform.localPosition = Vector3.zero;
        // Sheets flagged _isRandomStart begin on a random frame in [0, Length); others start at
        // frame 0.
        _currentUVIndexForMonster = (CurrentSpriteAnimationInfo._isRandomStart ? UnityEngine.Random.Range(0, CurrentSpriteAnimationInfo._spriteSheet.Length) : 0);
        _uvElapsedTimeForMonster = 0;

        _currentUVIndexForSpirit = (CurrentSpiritSpriteAnimationInfo._isRandomStart ? UnityEngine.Random.Range(0, CurrentSpiritSpriteAnimationInfo._spriteSheet.Length) : 0);
        _uvElapsedTimeForSpirit = 0;

        _onAnimationPlay = true;


    }

    protected void SetSpiritOffset(int index){
        // x is the fractional part of index/column, the cell's column times the cell width. y
        // counts rows from the bottom because UV origin is bottom-left. With a 4 by 4 grid, index
        // 6 gives x = 1.5 - 1 = 0.5 and y = ((16 - 6 - 1) / 4) / 4 = 2 / 4 = 0.5.
        float x = (float)index/(float)column - (index/column);
        float y = (float)(((row * column) - index - 1)/column) / (float)row;
        
        float w = 1f / (float)column;
        float h = 1f / (float)row;
        
        spirit.uvRect = new Rect(x,
                                     y, 
                                     w, 
                                     h);
    }


    /// <summary>
    /// Same cell math as SetSpiritOffset, applied to the monster texture.
    /// </summary>
    protected void SetMonsterOffset(int index){

        float x = (float)index/(float)column - (index/column);
        float y = (float)(((row * column) - index - 1)/column) / (float)row;
        
        float w = 1f / (float)column;
        float h = 1f / (float)row;
        
        monsterTextures.uvRect = new Rect(x,
                                     y, 
                                     w, 
                                     h);

    }

    protected virtual void IntroPlayer(){}
    protected virtual void IntroEnemy(){}
    protected virtual void Idle(){}
    protected virtual void Groggy(){}


    /// <summary>
    /// The base coroutines only wait one frame; subclasses supply the movement.
    /// </summary>
    public virtual IEnumerator MoveForwardForAttack(Vector3 target, AttackMoveType targetMoveType){
        yield return null;
    }

    public virtual IEnumerator MoveForwardForAttack(Vector3 target, AttackMoveType targetMoveType, float focusTime){
        yield return null;
    }

    public virtual IEnumerator MoveBackwardForAttack(){
        yield return null;
    }

    public virtual IEnumerator MoveForAttack(){
        yield return null;
    }

    public void IntroAnimation(){

        SetAnimation(AnimationType.Intro);

        // Cancelling first stops an earlier tween on this object from fighting the new move.
        LeanTween.cancel(this.gameObject);
        // A looping intro slides to moveTo over 0.8 s, while a non-looping one jumps there almost
        // at once after a 0.12 s delay.
        if(CurrentSpriteAnimationInfo._isLoop){
            LeanTween.moveLocal(this.gameObject, moveTo, 0.8f).setEase(LeanTweenType.easeInQuad);
        }else{
            LeanTween.moveLocal(this.gameObject, moveTo, 0.01f).setEase(LeanTweenType.easeInQuad).setDelay(0.12f);    
        }
    }

}
