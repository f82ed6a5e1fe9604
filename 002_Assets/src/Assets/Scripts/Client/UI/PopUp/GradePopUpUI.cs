/*
 * Shows a grade popup whose three conditions are checked according to the bit mask in grades. With
 * starRoot set, star effects are spawned one by one in a coroutine and destroyed in OutUI. Without
 * starRoot, the existing objects in stars are switched on or off at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GradePopUpUI : BasePopUpUI
{
    public GameObject starRoot;
    public List<GameObject> stars;
    public UILabel[] checkMarks;
    public UILabel[] conditions;
    public int grades;
    public int maximumTurnForGrade;
    public string turnGrade;

    void Awake()
    {
        // With starRoot set, the list holds only spawned effects, so it starts empty here.
        if (starRoot != null)
        {
            stars = new List<GameObject>();
        }
    }

    public override void SetUI()
    {
        base.SetUI();
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].SetActive(false);
        }

        conditions[1].text = string.Format(LangaugeController.Instance.GetText("VictoryInClear"), maximumTurnForGrade);

        if (starRoot != null)
        {
            // Started by name so that OutUI can stop it with StopCoroutine using the same name.
            StartCoroutine("PlayStarAnimation");
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // Bit i of grades marks condition i. For example, grades 5 (binary 101) checks
                // conditions 0 and 2 only.
                if ((grades & Mathf.FloorToInt(Mathf.Pow(2, i))) != 0)
                {
                    checkMarks[i].text = "V";
                    stars[i].SetActive(true);
                }
                else
                {
                    checkMarks[i].text = string.Empty;
                    stars[i].SetActive(false);
                }
            }
        }
    }

    IEnumerator PlayStarAnimation()
    {
        for (int i = 0; i < 3; i++)
        {
            checkMarks[i].text = string.Empty;
            // Marks start at double scale, and their TweenScale is restarted when each star
            // appears.
            checkMarks[i].transform.localScale = Vector3.one * 2;
        }
        yield return new WaitForSeconds(0.02f);
        // Runs PreLoadEffect's steps to the end so that Effects["StarEffect_1"] can be read below.
        foreach (var enumerator in ResourceController.Instance.PreLoadEffect("StarEffect_1"))
        {
            yield return enumerator;
        }

        for (int i = 0; i < 3; i++)
        {
            if ((grades & Mathf.FloorToInt(Mathf.Pow(2, i))) != 0)
            {
                GameObject temp = NGUITools.AddChild(starRoot, ResourceController.Instance.Effects["StarEffect_1"]);
                // Places the stars 146 units apart: x is -146, 0 and 146 for i = 0, 1 and 2.
                temp.transform.localPosition = new Vector3((146 * (i - 1)), 67, 0);
                temp.transform.SetLayersRecursively(LayerMask.LayerToName(gameObject.layer));
                temp.GetComponent<RenderQueueModifier>().target = starRoot.transform.parent.GetComponent<UISprite>();
                stars.Add(temp);
                checkMarks[i].text = "V";
                checkMarks[i].GetComponent<TweenScale>().ResetAndBegin();
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                checkMarks[i].text = string.Empty;
            }
        }
    }

    public override void OutUI()
    {
        base.OutUI();
        StopCoroutine("PlayStarAnimation");
        if (starRoot != null)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                Destroy(stars[i]);
            }
            stars.Clear();
        }
    }
}
