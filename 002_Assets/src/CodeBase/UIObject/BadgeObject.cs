/*
 * Shows or hides the badge object. The int overload writes the count and shows it only when above
 * zero, hiding it for zero or negative counts.
 */
using UnityEngine;

public class BadgeObject : MonoBehaviour
{
    public UILabel badgeText;
    public CustomUISpriteAnimation cover;
	

    public void SetBadge(bool isSet = true)
    {
        gameObject.SetActive(isSet);
    }
    private void PlayCoverAnimation()
    {
        if (cover != null)
        {
            cover.Play(false);
        }
    }

    public void SetBadge(int count)
    {
        if (count > 0)
        {
            badgeText.text = count.ToString();
            SetBadge(true); 
        }
        else
        {
            SetBadge(false);
        }
    }
}
