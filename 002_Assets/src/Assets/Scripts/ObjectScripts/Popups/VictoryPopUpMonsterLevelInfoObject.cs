/*
 * Animates the experience a monster gained after a battle: the label counts up, the gauge fills,
 * and the level label and effects advance once per level gained. The coroutine writes the new
 * experience into the player's monster data first, then compares the level and progress read
 * before and after to plan the animation. When it finishes, it waits a short random time and
 * invokes callBack.
 */
using UnityEngine;
using System.Collections;

public class VictoryPopUpMonsterLevelInfoObject : MonoBehaviour {

    public UILabel currentLevelLabel;
    public UILabel maxLevelLabel;
    public TweenLabel getExpLabel;
    public TweenFillAmount expGauge;
    public UISpriteAnimation levelUpEffect;
    public UIPlayTween levelUpText;

    public IEnumerator PlayGetExpAnimation(string monsterId, float multiplierFactor, int nextExp, System.Action callBack)
    {
        levelUpText.gameObject.SetActive(false);
        float totalTweenTime = 1.0f;
        float eachTweenTime = totalTweenTime;

        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[monsterId];
        int currentLevel = monsterInfo.Level;
        int currentExp = monsterInfo.CurrentExperience;
        float currentExpPercentage = monsterInfo.ExpProgress;
        int getExp = nextExp - currentExp;

        // The new total is stored before any animation. Level and ExpProgress are read again
        // afterward to find the target level and fill.
        DataController.Instance.Player.Monsters[monsterId].CurrentExperience = nextExp;
        int nextLevel = monsterInfo.Level;
        float nextExpPercentage = monsterInfo.ExpProgress;

        // The one-second total is split across levels gained plus one. For example, going from
        // level 3 to 5 gives 1/3 second per gauge fill.
        eachTweenTime = totalTweenTime / (nextLevel - currentLevel + 1);
        currentLevelLabel.text = currentLevel.ToString();
        maxLevelLabel.text = "/ " + monsterInfo.MaxLevel.ToString();
        getExpLabel.GetComponent<UILabel>().text = "0";
        expGauge.GetComponent<UISprite>().fillAmount = currentExpPercentage;
        // The level-up path runs only when a level was gained and the starting level is below
        // MaxLevel. Otherwise a single tween runs from the old fill to the new one.
        if (currentLevel < nextLevel && currentLevel < monsterInfo.MaxLevel)
        {
            getExpLabel.from = 0f;
            getExpLabel.to = monsterInfo.GetExpbyLevel(currentLevel + 1) - currentExp;
            getExpLabel.duration = eachTweenTime;
            getExpLabel.ResetAndBegin();
            expGauge.to = 1f;
            expGauge.duration = eachTweenTime;
            expGauge.ResetAndBegin();

            yield return new WaitForSeconds(expGauge.duration);
        
            levelUpEffect.Reset();
            levelUpEffect.enabled = true;
            AudioController._instance.Play(AudioClipType.BattleResultCharacterLevelUp, AudioType.Effect, 0.0f, true, 1.0f);
            levelUpText.gameObject.SetActive(true);
            levelUpText.tweenTarget.GetComponent<UISprite>().alpha = 0f;
            levelUpText.Play(true);
            currentLevelLabel.text = (currentLevel + 1).ToString();

            yield return new WaitForSeconds(0.5f);
            // Plays one full gauge fill for each intermediate level. The label keeps counting
            // cumulatively by adding each level's GetExpbyLevel difference. The gauge duration is
            // still eachTweenTime from the first segment.
            for (int i = 1; i < nextLevel - currentLevel; i++)
            {
                getExpLabel.from = getExpLabel.to;
                getExpLabel.to = getExpLabel.from + monsterInfo.GetExpbyLevel(currentLevel + i + 1) - monsterInfo.GetExpbyLevel(currentLevel + i);
                getExpLabel.ResetAndBegin();

                expGauge.from = 0f;
                expGauge.to = 1f;
                expGauge.ResetAndBegin();
                yield return new WaitForSeconds(expGauge.duration);
                
                levelUpEffect.Reset();
                levelUpEffect.enabled = true;
                levelUpText.gameObject.SetActive(true);
                levelUpText.tweenTarget.GetComponent<UISprite>().alpha = 0f;
                levelUpText.Play(true);
                currentLevelLabel.text = (currentLevel + 1 + i).ToString();
                yield return new WaitForSeconds(0.5f);
            }

            // The final segment counts the label up to the full gain and fills the gauge from
            // empty to the new level's progress.
            getExpLabel.from = getExpLabel.to;
            getExpLabel.to = getExp;
            getExpLabel.ResetAndBegin();

            expGauge.from = 0f;
            expGauge.to = (nextExpPercentage);
            expGauge.ResetAndBegin();

            yield return new WaitForSeconds(expGauge.duration);
            levelUpText.gameObject.SetActive(false);
        }
        else
        {
            getExpLabel.from = 0f;
            getExpLabel.to = getExp;
            getExpLabel.duration = eachTweenTime;
            getExpLabel.ResetAndBegin();

            expGauge.from = currentExpPercentage;
            expGauge.to = nextExpPercentage;
            expGauge.duration = eachTweenTime;
            expGauge.ResetAndBegin();

            yield return new WaitForSeconds(expGauge.duration);
        }

        // The integer overload of Random.Range excludes 20, so the pause is 1.0 to 1.9 seconds in
        // steps of 0.1 before the callback runs.
        yield return new WaitForSeconds(Random.Range(10, 20) / 10f);
        callBack();
    }
}
