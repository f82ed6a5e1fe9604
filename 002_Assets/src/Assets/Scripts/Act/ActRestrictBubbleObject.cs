/*
 * Shows a bubble beside an act, either a tries-left counter or a reset marker, or hides it. Each
 * setter swaps the sprite, resizes it and toggles the count labels.
 */
using UnityEngine;

public class ActRestrictBubbleObject : MonoBehaviour {

    public UISprite bubbleIcon;
    public GameObject labelRoot;
    public UILabel currentTryCount;
    public UILabel maxTryCount;

    public void SetTryCount(int currentCount, int maxCount)
    {
        currentTryCount.text = currentCount.ToString();
        // The slash belongs to the max label, so 2 of 3 reads "2" then "/3".
        maxTryCount.text = "/" + maxCount.ToString();
        bubbleIcon.spriteName = "Counter";
        bubbleIcon.MakePixelPerfect();
        labelRoot.SetActive(true);
        gameObject.SetActive(true);
    }

    public void SetResetIcon()
    {
        bubbleIcon.spriteName = "CounterReset";
        bubbleIcon.MakePixelPerfect();
        labelRoot.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
