/*
 * Counts a number up from 1 to the product of two dice values on two digit sprites, tinting them
 * from orange-yellow toward red, and shows doubleEffect when both values match. IsPlaying stays
 * true until the count and the pauses after it finish.
 */
using System.Collections;
using UnityEngine;

public class DiceResult : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    public GameObject doubleEffect;

    public UIWidget numObj;

    public UISprite[] nums;

    private Color32 _startLabelColor = new Color32(255, 200, 30, 255);
    private Color32 _endLabelColor = new Color32(255, 30, 30, 255);

    public void Play(int d1, int d2)
    {
        var temp = d1 * d2;
        bool isDouble = d1 == d2;

        IsPlaying = true;
        doubleEffect.SetActive(false);

        StartCoroutine(Playing(temp, isDouble));
    }

    private IEnumerator Playing(int result, bool isDouble)
    {
        float r = 1f;
        // The speed makes the count take about 0.25 s whatever the result; 3 × 4 = 12 climbs at 48
        // per second and reaches 12 after about 0.23 s.
        float spd = result / 0.25f;
        while (r < result)
        {
            yield return null;

            r += Time.smoothDeltaTime * spd;

            SetNum((int)r);
        }

        // Snaps to the exact result, since the last step usually overshoots.
        r = result;

        SetNum((int)r);

        if (isDouble)
        {
            doubleEffect.SetActive(true);
            yield return new WaitForSeconds(1.1f);
        }

        // The total hold after counting is 0.6 s, or 1.7 s for doubles.
        yield return new WaitForSeconds(0.6f);

        IsPlaying = false;
    }

    private void SetNum(int n)
    {
        // The tens digit goes on nums[1] and the ones digit on nums[2], using the digit text as
        // the sprite name, so 24 shows "2" and "4".
        nums[1].spriteName = ((n) / 10).ToString();
        nums[2].spriteName = ((n) % 10).ToString();

        // The colour reaches full red at 36 and is halfway at 18; every sprite in nums gets
        // tinted, including any not set above.
        var l = Color32.Lerp(_startLabelColor, _endLabelColor, n / 36f);
        for ( int i = 0; i < nums.Length; i++ )
        {
            nums[i].color = l;
        }
    }
}
