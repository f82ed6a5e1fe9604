/*
 * On Start, fires a burst of random signed values and then shows a main damage number. PlayStart
 * clears the target label and waits for ShowRandomDamages, which spawns two to seven copies of the
 * test prefab under the "Child" grid at 0.02 s intervals, each animated by its own Set coroutine.
 * It then moves "Child" up by 40 and plays the main label's pop, flash, shrink, rise and fade
 * tweens. The gaps are shorter than in DamageLabel, and the label is not hidden at the end.
 */
using UnityEngine;
using System.Collections;
using System;

public class DamageLabelTest : MonoBehaviour
{
    public UISprite criticalOrMiss;
	public UnityEngine.Material[] materials;
    public int damage;
    public Color color;

    public int attackType;
    public int enemyAttribute;


    public GameObject test;

	public UILabel target;
    // Use this for initialization

    void Start()
    {



        StartCoroutine(PlayStart());
    }

    public IEnumerator PlayStart()
    {
        UILabel uiLabel = target.GetComponent<UILabel>();
        uiLabel.text = string.Empty;

        // Yielding on the started coroutine waits until every value has been spawned, though each
        // value's own Set animation may still be running.
        yield return StartCoroutine("ShowRandomDamages");

        // "Child" is looked up by name each time, so the hierarchy must keep a child with exactly
        // that name that holds a UIGrid.
        Vector3 childPosition = gameObject.transform.FindChild("Child").transform.localPosition;
        childPosition.y += 40;
        gameObject.transform.FindChild("Child").transform.localPosition = childPosition;

        uiLabel.text = damage.ToString();
        uiLabel.color = color;

        // target is the label that gets shown, while TweenPosition and TweenAlpha are read from
        // this object, so the rise and fade move the whole group.
        TweenScale tweenScale = target.GetComponent<TweenScale>();
        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one * 2.5f;
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.duration = 0.08f;
        tweenScale.steeperCurves = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;


        yield return new WaitForSeconds(0.06f);

        uiLabel.color = Color.white;
        uiLabel.effectColor = Color.white;
        yield return new WaitForSeconds(0.05f);

        tweenScale.from = Vector3.one * 2.5f;
        tweenScale.to = Vector3.one;
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        uiLabel.color = color;
        uiLabel.effectColor = Color.black;

        // Counted from when the main number appears, the shrink starts at 0.11 s, the rise at 0.15
        // s and the fade at 0.39 s.
        yield return new WaitForSeconds(0.04f);


        TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
        tweenPosition.from = gameObject.transform.localPosition + new Vector3(0f, 0f, -200f);
        tweenPosition.to = gameObject.transform.localPosition + new Vector3(0f, 230f, -200f);
        tweenPosition.duration = 1f;

        tweenPosition.ResetToBeginning();
        tweenPosition.enabled = true;

        yield return new WaitForSeconds(0.04f);

        yield return new WaitForSeconds(0.2f);

        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }



    private IEnumerator ShowRandomDamages()
    {
        // This local count hides the test prefab field. Range with ints excludes the upper bound,
        // so it gives 2 to 7 values.
        int test = UnityEngine.Random.Range(2, 8);

        for (int i = 0; i < test; i++)
        {
            int value = UnityEngine.Random.Range(-1000, 1000);

            // Set is started without waiting, so several values animate at the same time.
            StartCoroutine(Set(value, i));

            yield return new WaitForSeconds(0.02f);
        }
    }

    public IEnumerator Set(int value, int index)
    {
        GameObject qwe = NGUITools.AddChild(gameObject.transform.FindChild("Child").gameObject, test);
        qwe.name = index.ToString();
        gameObject.transform.FindChild("Child").GetComponent<UIGrid>().Reposition();
        // Each new value moves "Child" to y = index × 30; the fourth value (index 3) puts it at
        // 90.
        gameObject.transform.FindChild("Child").transform.localPosition = new Vector3(54, index * 30, 0f);
        UILabel uiLabel = qwe.GetComponent<UILabel>();
        // Zero falls into the minus branch and shows as "-   0" in grey; positive values are
        // orange.
        uiLabel.text = (value > 0 ? "+  " : "-   ") + Mathf.Abs(value);
        uiLabel.color = value > 0 ? new Color(255f / 255f, 126f / 255f, 0f) : new Color(202f / 255f, 202f / 255f, 202f / 255f);

        TweenScale tweenScale = qwe.GetComponent<TweenScale>();
        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one * 2.5f;
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.duration = 0.08f;
        tweenScale.steeperCurves = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;


        yield return new WaitForSeconds(0.06f);

        // Unlike the main number, these labels get no white flash and are never removed here.
        uiLabel.effectColor = Color.black;

        tweenScale.from = Vector3.one * 2.5f;
        tweenScale.to = Vector3.one;
        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

    }

}
