/*
 * Animates a row of doll sprites from one atlas by cycling the totem frames 0, 1, 2, 1, with the
 * text bobbing to match. PlayEyeEffect freezes the pose, plays the eye effects and fades the text
 * to white. Play must be called first; it starts the loop by name so that StopCoroutine can stop
 * it.
 */
using UnityEngine;
using System.Collections;

public class GachaDoll : MonoBehaviour {

    /// <summary>
    /// These arrays are indexed together with dollSprites, so textSprites and eyeEffects need at
    /// least as many entries.
    /// </summary>
    public UISprite[] dollSprites, textSprites;
    public CustomUISpriteAnimation[] eyeEffects;
    private int[] frames = new int[] { 0, 1, 2, 1 };
    private float[] textY = new float[] { 0f, 2f, 4f, 2f };
    public float frameTerm;
    private string totemKey = "Sprite_Totem_";

    public void Play(UIAtlas atlas)
    {
        for(int i=0; i<dollSprites.Length; i++)
        {
            dollSprites[i].atlas = atlas;
            textSprites[i].color = Color.black;
            eyeEffects[i].Stop(true);
        }
        StartCoroutine("Playing");
    }

    private void SetFrame(int frameIndex)
    {
        for(int i=0; i<dollSprites.Length; i++)
        {
            if(i == 1)
            {
                // From the second doll onward, the frame index is one step ahead, wrapping from 3
                // to 0. At index 3, the first doll shows frame 1 and the rest show frame 0.
                frameIndex = frameIndex == frames.Length-1 ? 0 : frameIndex + 1;
            }
            dollSprites[i].spriteName = string.Format("{0}{1}", totemKey, frames[frameIndex]);
            textSprites[i].transform.localPosition = new Vector3(textSprites[i].transform.localPosition.x, textY[frameIndex], 0f);
        }
    }

    private IEnumerator Playing()
    {
        int frame = 0;
        while(true)
        {
            SetFrame(frame);
            frame++;
            if(frame > frames.Length-1)
            {
                frame = 0;
            }
            yield return new WaitForSeconds(frameTerm);
        }
    }

    public void PlayEyeEffect()
    {
        StopCoroutine("Playing");
        // Freezes on index 1: the first doll shows frame 1 with text at y 2, and later dolls show
        // frame 2 with text at y 4.
        SetFrame(1);
        for(int i=0; i < eyeEffects.Length; i++)
        {
            eyeEffects[i].Play();
            TweenColor.Begin(textSprites[i].gameObject, 0.3f, Color.white);
        }
    }
}
