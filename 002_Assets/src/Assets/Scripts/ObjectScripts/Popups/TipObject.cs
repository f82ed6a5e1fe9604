/*
 * Shows one random tip taken from the DataController tips flagged OnTip. MoveIn slides it in with
 * the first tween, and MoveOut slides it off with the second.
 */
using UnityEngine;
using System.Linq;

public class TipObject : MonoBehaviour {
    public TweenPosition[] tweenPositions;
	private int _index;
	public UILabel tip;
	

	void Start () {
		MoveIn();
	}
    
	public void EndTween()
	{
	}
    
	public void MoveIn()
	{
		System.Random rand = new System.Random();
		// Sorting by a random key shuffles the tips, and the first one is taken. An empty set
		// throws.
		tip.text = DataController.Instance.Tips.Where(l=>l.OnTip).OrderBy(l=>rand.Next()).ToList()[0].Tip;
		tweenPositions[0].ResetToBeginning();
		tweenPositions[0].enabled = true;
	}

	public void MoveOut()
	{

		// The destination and duration scale with the printed text width, so the text fully leaves
		// the area. For example, a width of 300 takes 15 seconds.
		tweenPositions[1].to = new Vector3(-280f - tip.printedSize.x, 72f, 0f);
		tweenPositions[1].duration = (int)(tip.printedSize.x / 20f);
		tweenPositions[1].ResetToBeginning();
		tweenPositions[1].enabled = true;
	}
        
}
