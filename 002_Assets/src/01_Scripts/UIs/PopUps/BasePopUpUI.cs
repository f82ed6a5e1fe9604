/*
 * Forwards the four button clicks to the actions held on the PopUpLogic singleton and closes the
 * popup with an optional sound and a reversed tween.
 */
using UnityEngine;

public class BasePopUpUI : BaseMenuUI
{
    public virtual void OnClickFirstButton()
    {
        PopUpLogic.Instance.FirstButtonInfo.OnClickAction.Invoke();
    }
    
    public virtual void OnClickSecondButton()
    {
        PopUpLogic.Instance.SecondButtonInfo.OnClickAction.Invoke();
    }
    
    public virtual void OnClickThirdButton()
    {
        PopUpLogic.Instance.ThirdButtonInfo.OnClickAction.Invoke();
    }
    
    public virtual void OnClickFourthButton()
    {
        PopUpLogic.Instance.FourthButtonInfo.OnClickAction.Invoke();
    }
    
    public override void OutUI()
    {
        // The sound needs the flag on, CheckPlaySound passing, an active object and a clip.
        // Afterwards the flag goes back to true, so turning it off mutes only one close.
        if (isSoundOn && CheckPlaySound(base.name) && base.gameObject.activeSelf && closePopupSound != null)
			{
				closePopupSound.Play();
			}

        base.gameObject.GetComponent<UIPlayTween>().Play(false);

        if (!isSoundOn)
        {
            isSoundOn = true;
        }
    }
}
