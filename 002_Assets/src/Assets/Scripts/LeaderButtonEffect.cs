/*
 * Init caches the child tweeners and hides the object, so it must run before Play. Play is ignored
 * while the flash animation plays. Otherwise it activates the object, restarts every tweener,
 * shrinks the icon to near zero and starts the flash.
 */
using UnityEngine;

public class LeaderButtonEffect : MonoBehaviour
{
    UITweener[] tweeners;

    public UISprite icon;
    public CustomUISpriteAnimation flashAnim;

    public void Init()
    {
        tweeners = GetComponentsInChildren<UITweener>();
        Hide();
    }

    public void Play()
    {
        if (flashAnim.isPlaying)
        {
            return;
        }
        NGUITools.SetActive(gameObject, true);
        for(int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetAndBegin();
        }
        icon.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        flashAnim.Play(false, null);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
