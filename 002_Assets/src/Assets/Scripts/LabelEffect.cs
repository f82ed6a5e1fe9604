/*
 * Shows a string one character per label, lines the labels up side by side centred on this object,
 * and animates each from a random tilt back to upright with a staggered delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LabelEffect : MonoBehaviour
{
	public List<UILabel> labels;

	public void Init()
	{
	}

	public void SetLabelEffect(string temp)
	{
		for(int i = 0; i < labels.Count; i++)
		{
			// temp needs at least as many characters as there are labels; extra characters are
			// ignored.
			labels[i].text = temp[i].ToString();
            
            // Each label's centre sits half its own width plus half the previous label's width to
            // the right; widths 20 and 30 put the second label at x 25.
            labels[i].transform.localPosition = i == 0 ? new Vector3(0f, 0f, 0f) : labels[i - 1].transform.localPosition + new Vector3(labels[i-1].width/2f + labels[i].width/2f, 0f,0f);
		}




		// The first pass only measures the row; its centre is then subtracted so the second pass
		// centres the row on this object.
		float localXValue = NGUIMath.CalculateRelativeWidgetBounds(transform).center.x;



		for(int i = 0; i < labels.Count; i++)
		{
            labels[i].transform.localPosition = i == 0 ? new Vector3(-localXValue, 0f, 0f) : labels[i - 1].transform.localPosition + new Vector3(labels[i - 1].width / 2f + labels[i].width / 2f, 0f, 0f);

			// Each label starts tilted 120 to 179 degrees and turns back upright over 0.30 to 0.49
			// s, after a delay of 10 to 19 ms times its index.
			labels[i].transform.localRotation = Quaternion.Euler(new Vector3( 0f, 0f, UnityEngine.Random.Range(120, 180)));
			LeanTween.rotateZ(labels[i].gameObject, 0, UnityEngine.Random.Range(30,50)/100f).setDelay(UnityEngine.Random.Range(10, 20) / 1000f * i).setEase(LeanTweenType.easeOutCubic);
		}
	}
}
