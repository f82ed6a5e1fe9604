/*
 * Shows a floating damage number with NGUI tweens. Play activates the object and runs PlayStart.
 * PlayStart pops the label from zero to 2.5x size, flashes it white, shrinks it back while
 * restoring its colour, raises it 230 units and fades it using the TweenAlpha's own settings. It
 * then calls Hide, which deactivates and blanks the label so it can be played again.
 */
using UnityEngine;
using System.Collections;
using System;

public class DamageLabel : MonoBehaviour
{
    public UISprite criticalOrMiss;
	public UnityEngine.Material[] materials;
    public int damage;
    public Color color;


    public string prefix;


    public int attackType;
    public int enemyAttribute;


    public GameObject test;

    #region UI
    public UILabel uiLabel;
    public TweenScale tweenScale;
    public TweenPosition tweenPosition;
    public TweenAlpha tweenAlpha;
    #endregion


    public void Hide()
    {
        gameObject.SetActive(false);

        uiLabel.text = String.Empty;
        criticalOrMiss.gameObject.SetActive(false);
        uiLabel.color = new Color(0f, 0f, 0f, 0f);
    }

    public void Play(int targetDamage)
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);

        StartCoroutine(PlayStart(targetDamage));
    }
    
    private IEnumerator PlayStart(int targetDamage)
    {
        damage = targetDamage;

        uiLabel.color = color;
        uiLabel.text = prefix + damage.ToString();

        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one * 2.5f;
        tweenScale.method = UITweener.Method.Linear;
        // This 0.08 s duration also applies to the later shrink, since the duration is not set
        // again.
        tweenScale.duration = 0.08f;
        tweenScale.steeperCurves = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;


        // Timeline from the start: white flash at 0.06 s, shrink at 0.11 s, rise at 0.31 s, fade
        // at 0.51 s and Hide at 1.51 s.
        yield return new WaitForSeconds(0.06f);

        uiLabel.color = Color.white;
        uiLabel.effectColor = Color.white;
        yield return new WaitForSeconds(0.05f);

        uiLabel.color = color;
        uiLabel.effectColor = Color.black;

        tweenScale.from = Vector3.one * 2.5f;
        tweenScale.to = Vector3.one;
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        yield return new WaitForSeconds(0.2f);


        // Both ends come from the current local position, so the rise starts wherever the label
        // sits when this step runs.
        tweenPosition.from = gameObject.transform.localPosition + new Vector3(0f, 0f, -200f);
        tweenPosition.to = gameObject.transform.localPosition + new Vector3(0f, 230f, -200f);
        tweenPosition.duration = 1f;

		tweenPosition.ResetToBeginning();
        tweenPosition.enabled = true;

        yield return new WaitForSeconds(0.2f);

        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;

        yield return new WaitForSeconds(1f);

        // Hide also zeroes the colour's alpha, so a later Play must set uiLabel.color again, as
        // PlayStart does.
        Hide();
    }

}
