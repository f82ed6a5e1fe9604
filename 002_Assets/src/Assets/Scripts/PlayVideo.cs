/*
 * Waits one frame, then resets the shared screen-block trigger and disables the block so input is
 * accepted again. SkipVideo only raises the _skip flag.
 */
using System.Collections;
using UnityEngine;

public class PlayVideo : MonoBehaviour
{
    public UITexture screen;
    public UIPanel panel;
    private bool _skip;

    public IEnumerator LoadAndPlayWithDelay(string videoName, float delay)
    {
        yield return null;

        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = false;
    }

    public void SkipVideo()
    {
        _skip = true;
    }
}
