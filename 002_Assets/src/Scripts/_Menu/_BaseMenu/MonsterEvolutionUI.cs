/*
 * Shows a before-and-after comparison for evolving one of the player's monsters, in one of two
 * modes held in the static evolveType. SetUI reads the base monster from
 * MonsterMenuLogic.BaseMonsterId and picks the target: EvolveTo in Evolution mode, otherwise the
 * first renewal entry. It then arranges that mode's panels and ingredient slots and fills both
 * stat columns and star rows. In Renewal mode it appends each ingredient the player can supply to
 * the shared MonsterMenuLogic.Ingredients list, which OutUI clears when leaving that mode. The
 * evolve effect repeats only when the monster is at maximum level with reinforce level above 4,
 * and OnDisable stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UniLinq;

public class MonsterEvolutionUI : BaseMenuUI
{
    public MenuActorUI baseMonster;
    public MenuActorUI evolvedMonster;
    public BaseThumbObject[] ingredients;

    public UILabel level;
    public UILabel maxLevel;
    public UILabel cost;
    public UILabel damage;
    public UILabel plusDamage;
    public UILabel hp;
    public UILabel plusHp;
    public UILabel type;

    public UILabel renewallevel;
    public UILabel renewalmaxLevel;
    public UILabel renewalcost;
    public UILabel renewaldamage;
    public UILabel renewalplusDamage;
    public UILabel renewalhp;
    public UILabel renewalplusHp;
    public UILabel renewaltype;

    public UILabel evolvedLevel;
    public UILabel evolvedMaxLevel;
    public UILabel evolvedCost;
    public UILabel evolvedDamage;
    public UILabel evolvedPlusDamage;
    public UILabel evolvedHp;
    public UILabel evolvedPlusHp;
    public UILabel requiredGold;

    public UILabel evolvedtype;

    public UILabel evolveHelpInfo;

    public GameObject[] beforeStars;
    public GameObject[] afterStars;

    public CustomUISpriteAnimation buttonEffect;

    public GameObject beforeStarRoot;
    public GameObject afterStarRoot;

    /// <summary>
    /// Static, so the mode persists between openings and can be set before SetUI runs. It chooses
    /// the target lookup, the panel set and how the ingredient slots behave.
    /// </summary>
    public static MonsterEvolutionUIType evolveType = MonsterEvolutionUIType.Evolution;

    //상위에 보여지는 재료갯수
    public GameObject IngredientsRoot;
    /// <summary>
    /// Gold cost panel, shown only in Evolution mode.
    /// </summary>
    public GameObject GoldBase; 
     
    //기본 보여지는 UI
    public GameObject basicObj;
    //renewal시 보여지는 UI
    public GameObject renewalObj;

    /// <summary>
    /// Exactly one of renewalButton and evolveButton is active, chosen by evolveType in SetUI.
    /// </summary>
    public UIButtonMessage renewalButton; 
    public GameObject evolveButton;
    
    public UILabel leaderSkillName;
    public UILabel leaderSkillInfo;
    public UILabel activeSkillName;
    public UILabel activeSkillInfo;

    public void OnClickRenewalTipButton()
    {
        PopUpLogic.Instance.OpenPopUp(67);
    }

    //기존 UI로 돌아가기
    public void SetEvolutionBase()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 8); 
    }
 
    /// <summary>
    /// In Renewal mode, empties Ingredients because SetUI appends to it on every call. After
    /// base.OutUI, it stops early while the menu stays on Inventory sub-menu 8 or 9, or while the
    /// evolve logic object is active. Otherwise an actor whose index the player no longer owns is
    /// reset to -1, so the next SetUI rebuilds it.
    /// </summary>
    public override void OutUI()
    {
        if (evolveType == MonsterEvolutionUIType.Renewal)
            MonsterMenuLogic.Ingredients.Clear();
           
        
        base.OutUI();

        if (MenuLogic.Instance.CurrentMain == MainMenu.Inventory)
            if (MenuLogic.Instance.CurrentSub == 8 || MenuLogic.Instance.CurrentSub == 9)
            {
                return;
            }

        if (MonsterEvolveLogic.Instance.gameObject.activeInHierarchy)
            return;

        //대충 유저가 해당 캐릭터를 가지고 있지 않다면..반드시 체크
        if (!DataController.Instance.Player.HaveThisIndex(baseMonster.actorIndex))
        {
            baseMonster.actorIndex = -1;
        }

        if (!DataController.Instance.Player.HaveThisIndex(evolvedMonster.actorIndex))
        {
            evolvedMonster.actorIndex = -1;
        }
    }

    public override void SetUI()
    {
        var monsterId = MonsterMenuLogic.BaseMonsterId;
        var info = DataController.Instance.Player.Monsters[monsterId];
        //진화 종류가 다를 시 UI 재조정

        for (int i = 0; i < ingredients.Length; i++)
        {
            // Colliders start disabled in both modes, and only the Evolution branch turns them
            // back on.
            ingredients[i].GetComponent<BoxCollider>().enabled = false;

        }

        BaseMonsterInfo evolvedInfo;
        if (evolveType == MonsterEvolutionUIType.Evolution)
        {
            evolvedInfo = DataController.Instance.Monsters[info.EvolveTo];
            StringBuilder sb = new StringBuilder();
            // Both placeholders in the help text receive the monster's Rating.
            evolveHelpInfo.text = sb.AppendFormat("진화를 위해서는        [f1ce36]{0} [-]캐릭터 [ff5b5b]{0}[-]마리가 필요합니다.", info.Rating).ToString();
            // Evolution mode puts the ingredient row at y 109. Renewal mode uses 80.
            IngredientsRoot.transform.localPosition = new Vector3(0, 109, 0);
            GoldBase.SetActive(true);
            //Renewal Skill Enforce
            basicObj.SetActive(true);
            renewalObj.SetActive(false);

            renewalButton.gameObject.SetActive(false);
            evolveButton.gameObject.SetActive(true);

            leaderSkillName.text = string.Empty;
            leaderSkillInfo.text = string.Empty;

            activeSkillInfo.text = string.Empty;
            activeSkillName.text = string.Empty;  


            for (int i = 0; i < ingredients.Length; i++)
            {
                ingredients[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            // Renewal takes the first renewal entry for the base monster's index as its target.
            var renewalInfo = DataController.Instance.MonsterRenewalInfos[info.Index][0];
            evolvedInfo = DataController.Instance.Monsters[renewalInfo.EvolvedCharacterIndex];

            GoldBase.SetActive(false);

            //Renewal Skill Enforce
            basicObj.SetActive(false);
            renewalObj.SetActive(true);

            renewalButton.gameObject.SetActive(true);
            evolveButton.gameObject.SetActive(false);
            IngredientsRoot.transform.localPosition = new Vector3(0, 80, 0);

            leaderSkillName.text = info.LeaderSkill != null ? info.LeaderSkill.Name : String.Empty;
            leaderSkillInfo.text = info.LeaderSkill != null ? info.LeaderSkill.GetExplanation(info.SkillLevel) : String.Empty;

            activeSkillName.text = info.ActiveSkill != null ? info.ActiveSkill.Name : String.Empty; ;
            activeSkillInfo.text = info.ActiveSkill != null ? info.ActiveSkill.GetExplanation(info.SkillLevel) : String.Empty;  

            // Every slot is hidden first, then one slot is shown per ingredient entry for this
            // monster.
            for (int i = 0; i < ingredients.Length; i++)
            {
                ingredients[i].gameObject.SetActive(false);
            }

            var ingredientInfoList = DataController.Instance.MonsterRenewalingredientInfo[info.Index];
            for (int i = 0; i < ingredientInfoList.Count; i++)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].GetComponent<BoxCollider>().enabled = false;
                var ingredientKey = string.Empty;
                // CanRenewalMonster returns the owned monster's key through ingredientKey. A
                // suppliable ingredient shows that monster at full colour and joins Ingredients.
                // Otherwise the slot shows the renewal placeholder for the required index.
                if (DataController.Instance.Player.CanRenewalMonster(ingredientInfoList[i].ingredientIndex, ref ingredientKey))
                {
                    Debug.Log("key " + ingredientKey);
                    ingredients[i].SetThumb(ingredientKey);
                    ingredients[i].thumb.color = Color.white;
                    MonsterMenuLogic.Ingredients.Add(ingredientKey);
                       
                }
                else
                {
                    ingredients[i].SetRenewalThumb(ingredientInfoList[i].ingredientIndex);
                }
            }
        }

        //템플릿 설정
        var templateMonsterType = MonsterType.Materials;

        // Reinforcement and transcendence materials are both labelled as generic Materials. Every
        // other type uses its own name.
        switch (info.MonsterType)
        {
            case MonsterType.ReinforceMaterials:
            case MonsterType.TranscendenceMaterials:
                templateMonsterType = MonsterType.Materials;
                break;
            default:
                templateMonsterType = info.MonsterType;
                break;
        }

        type.text = LangaugeController.Instance.GetText(templateMonsterType.ToString()); 
        // The actor is rebuilt only when its index changed. The idle animation restarts on every
        // call.
        if (baseMonster.actorIndex != info.Index)
        {
            baseMonster.InitActorUI(info.Index);
        }
        baseMonster.SetAnimation(AnimationType.Idle);
        level.text = info.Level.ToString();
        renewallevel.text = info.Level.ToString();
        maxLevel.text = "/ " + info.MaxLevel;
        renewalmaxLevel.text = "/ " + info.MaxLevel;
        cost.text = info.TeamCost.ToString();
        renewalcost.text = info.TeamCost.ToString(); 
        damage.text = info.TotalDamage.ToString();
        renewaldamage.text = info.TotalDamage.ToString();
        // The bonus in brackets is GetDamage at the current level, reinforce level, transcendence
        // and equipment. The HP bonus below uses GetHp the same way.
        plusDamage.text = "(+" + info.GetDamage(info.Level, info.ReinforceLevel, info.Transcedence, info.Equipments) + ")";
        renewalplusDamage.text = "(+" + info.GetDamage(info.Level, info.ReinforceLevel, info.Transcedence, info.Equipments) + ")";
        hp.text = info.TotalHp.ToString();
        renewalhp.text = info.TotalHp.ToString();
        plusHp.text = "(+" + info.GetHp(info.Level, info.ReinforceLevel, info.Transcedence, info.Equipments) + ")";
        renewalplusHp.text = "(+" + info.GetHp(info.Level, info.ReinforceLevel, info.Transcedence, info.Equipments) + ")";
        //진행중인 캐릭터 별모양
        for (int i = 0; i < beforeStars.Length; i++)
        {
            beforeStars[i].SetActive(i < info.Rating);
            beforeStars[i].GetComponent<UISprite>().spriteName = "FullStar_" + info.ThumbCoverIndex;
        }

        //4성이하일 경우 보완해주기
        beforeStarRoot.transform.localPosition = new Vector3(-174, 187, 0);
        afterStarRoot.transform.localPosition = new Vector3(174, 187, 0);
        float xOffset = ((info.Rating - 1) * -20.5f);
        xOffset = beforeStarRoot.transform.localPosition.x + xOffset;
        beforeStarRoot.transform.localPosition = new Vector3(xOffset, beforeStarRoot.transform.localPosition.y, beforeStarRoot.transform.localPosition.z);

        //아래는 진화후로 들어가는  UI들.. 
        evolvedtype.text = LangaugeController.Instance.GetText(templateMonsterType.ToString());
        if (evolvedMonster.actorIndex != evolvedInfo.Index)
        {
            evolvedMonster.InitActorUI(evolvedInfo.Index);
        }
        evolvedMonster.SetAnimation(AnimationType.Idle);
        evolvedLevel.text = "1";
        // The evolved column shows level 1 with the base monster's MaxLevel. Its damage and HP are
        // the target's minimums plus the base monster's enhanced totals.
        evolvedMaxLevel.text = "/ " + info.MaxLevel;
        evolvedCost.text = evolvedInfo.TeamCost.ToString();
        evolvedDamage.text = (evolvedInfo.MinDamage + info.TotalDamageEnhanced).ToString();
        // Bonuses are recomputed at level 1 and reinforce 0, keeping transcendence and equipment.
        evolvedPlusDamage.text = "(+" + info.GetDamage(1, 0, info.Transcedence, info.Equipments) + ")";
        evolvedHp.text = (evolvedInfo.MinHp + info.TotalHpEnhanced).ToString();
        evolvedPlusHp.text = "(+" + info.GetHp(1, 0, info.Transcedence, info.Equipments) + ")";

        //성급을 불러오는황.. 별이펙트
        for (int i = 0; i < afterStars.Length; i++)
        {
            afterStars[i].SetActive(i < evolvedInfo.Rating);
            afterStars[i].GetComponent<UISprite>().spriteName = "FullStar_" + evolvedInfo.ThumbCoverIndex;
        }
        //4성이하일 경우 보완해주기
        xOffset = ((evolvedInfo.Rating - 1) * -20.5f);
        xOffset = afterStarRoot.transform.localPosition.x + xOffset;
        afterStarRoot.transform.localPosition = new Vector3(xOffset, afterStarRoot.transform.localPosition.y, afterStarRoot.transform.localPosition.z);
            
       

        //진화 돈쪽
        requiredGold.text = info.GoldForEvolve.ToString();

        // Needs both maximum level and a reinforce level of at least 5. For example, level 30 of
        // 30 with reinforce 5 passes, while reinforce 4 fails.
        bool evolveAble = info.Level >= info.MaxLevel && info.ReinforceLevel > 4;
        if (evolveAble)
        {
            evolvedMonster.monsterTextures.color = Color.white;
            evolvedMonster.spirit.color = Color.white;
            // Runs PlayButtonAnimation after 1 s, then every 2 s until OnDisable cancels it.
            InvokeRepeating("PlayButtonAnimation", 1, 2);
            gameObject.transform.FindChild("EvolveButton").GetComponent<UISprite>().color = Color.white;
            gameObject.transform.FindChild("EvolveButton/Label").GetComponent<UILabel>().color = Color.white;

            //재료갯수 보이기
            if (evolveType == MonsterEvolutionUIType.Evolution)
            {
                // Slots below Rating show the chosen ingredient, or thumb -2 when that position is
                // empty or missing. The remaining slots get an empty thumb.
                for (int i = 0; i < ingredients.Length; i++)
                {
                    ingredients[i].gameObject.SetActive(true);
                    if (i < info.Rating)
                    {
                        if (i < MonsterMenuLogic.Ingredients.Count && !string.IsNullOrEmpty(MonsterMenuLogic.Ingredients[i]))
                        {
                            ingredients[i].SetThumb(MonsterMenuLogic.Ingredients[i]);
                        }
                        else
                        {
                            ingredients[i].SetThumb(-2);
                        }
                    }
                    else
                    {
                        ingredients[i].SetThumb(String.Empty);
                    }
                }
            }
        }
        else
        {
            // One dark colour is applied to the evolved actor, its aura, its spirit and the
            // button, so the preview reads as locked.
            var color = new Color(0.11764706f, 0.11764706f, 0.11764706f);
            evolvedMonster.monsterTextures.color = color;
            evolvedMonster.aura.front.GetComponent<UISprite>().color = color;
            evolvedMonster.aura.back.GetComponent<UISprite>().color = color;
            evolvedMonster.spirit.color = color;
            gameObject.transform.FindChild("EvolveButton").GetComponent<UISprite>().color = color;
            gameObject.transform.FindChild("EvolveButton/Label").GetComponent<UILabel>().color = color;

            // Only Evolution mode hides the slots. Renewal keeps the slots it arranged above.
            if (evolveType == MonsterEvolutionUIType.Evolution)
            {
                for (int i = 0; i < ingredients.Length; i++)
                {
                    ingredients[i].gameObject.SetActive(false);
                }
            }
        }

        info = null;
        evolvedInfo = null;

        base.SetUI();
    }

    void OnDisable()
    {
        CancelInvoke("PlayButtonAnimation");
    }

    void PlayButtonAnimation()
    {
        buttonEffect.Play(false, null);
    }

    public IEnumerator PlayEvolveAnimation()
    {
        // Resets and enables the screen block for one frame, then disables it. It then clears the
        // wait flag and refreshes the screen through SetUI.
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = true;
        yield return null;
        SceneController.Instance.screenBlock.enabled = false;
        DataController.Instance.OnWait = false;
        SetUI();
    }

    public void MonsterRenewalClick()
    {
        PopUpLogic.Instance.OpenPopUp(62);
    }
}
