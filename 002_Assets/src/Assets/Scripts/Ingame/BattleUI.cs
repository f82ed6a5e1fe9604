/*
 * Holds battle screen UI references and spawns background ambience. SetEnvironmentEffects clears
 * effectRoot, then for each code in environmentEffects either instantiates a prefab from effects
 * or enables the EnvironmentEffectEmitter. OnDisable and ClearEnvironmentEffects undo the
 * effectRoot part.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUI : MonoBehaviour
{
    public UITexture background;

    public UIPlayTween   nextBattle;
    public UILabel    miniGameTimer;
    public UILabel              gold;
    public UILabel             round;
    public UILabel              item;

    public GameObject      menuButton;
    public CustomUISpriteAnimation effectLine;

    public RelationSkillBox relationSkillBox;
    public UISprite relationSkillPointGauge;
    
    public bool resetForTest;

    public List<int> environmentEffects;
    
    public GameObject[] effects;
    public GameObject effectRoot;

    /// <summary>
    /// Setting resetForTest, for example in the Inspector, rebuilds the effects on the next frame.
    /// The flag is cleared first, so this happens once.
    /// </summary>
    void Update()
    {
        if (resetForTest)
        {
            resetForTest = false;
            SetEnvironmentEffects();
        }
    }

    /// <summary>
    /// Clears first, so repeated calls do not stack duplicates under effectRoot. Codes matching no
    /// case are ignored.
    /// </summary>
    public void SetEnvironmentEffects()
    {
        ClearEnvironmentEffects();
        if(environmentEffects == null)
        {
            return;
        }
        for (int i = 0; i < environmentEffects.Count; i++)
        {
            switch (environmentEffects[i])
            {
                // For these codes and Firefly, the code value itself indexes effects, so the array
                // order must match those enum values. Sun, TreeShade and Balloon use fixed slots
                // 5, 6 and 7.
                case (int)EffetvtIndex.Snow: 
                case (int)EffetvtIndex.Star:
                case (int)EffetvtIndex.SakuraPetal: 
                case (int)EffetvtIndex.RedLeaf:
                    NGUITools.AddChild(effectRoot, effects[environmentEffects[i]]);
                    break;
                case (int)EffetvtIndex.Firefly: 
                    GameObject firefly = NGUITools.AddChild(effectRoot, effects[environmentEffects[i]]);
                    for (int j = 0; j < firefly.transform.childCount; j++)
                    {
                        // Random.Range(0, 2) on ints returns 0 or 1, so each firefly sprite is
                        // shown with about even odds.
                        firefly.transform.GetChild(j).GetComponent<UISprite>().enabled = Random.Range(0, 2) == 1;
                    }
                    break;
                // Bird and Bat share one emitter target, so if both codes are listed, the later
                // one's sprite prefix wins.
                case (int)EffetvtIndex.Bird:
                    effectRoot.GetComponent<EnvironmentEffectEmitter>().target.GetComponent<CustomUISpriteAnimation>().fileNamePrefix = "Background_Sprite_Sparrow_0_";
                    effectRoot.GetComponent<EnvironmentEffectEmitter>().enabled = true;
                    break;
                case (int)EffetvtIndex.Bat:
                    effectRoot.GetComponent<EnvironmentEffectEmitter>().target.GetComponent<CustomUISpriteAnimation>().fileNamePrefix = "Background_Sprite_Bat_";
                    effectRoot.GetComponent<EnvironmentEffectEmitter>().enabled = true;
                    break;
                case (int)EffetvtIndex.Sun:
                    NGUITools.AddChild(effectRoot, effects[5]);
                    break;
                case (int)EffetvtIndex.TreeShade:
                    GameObject treeShade = NGUITools.AddChild(BattleLogic.Instance.backgroundPanel, effects[6]);
                    treeShade.transform.localPosition = new Vector3(-7f, 593f, 0f);
                    break;
                case (int)EffetvtIndex.Balloon:
                    NGUITools.AddChild(effectRoot, effects[7]);
                    break;
            }
        }
    }

    void OnDisable()
    {
        ClearEnvironmentEffects();
    }

    public void ClearEnvironmentEffects()
    {
        // Disables the emitter before clearing, so it stops until a Bird or Bat code enables it
        // again.
        effectRoot.GetComponent<EnvironmentEffectEmitter>().enabled = false;
        effectRoot.transform.DestroyAllChild();
    }
}
