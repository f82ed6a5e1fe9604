/*
 * Displays one ability line as an icon, a value and an optional colored difference. Set fills the
 * line, and Hide or OtherHide clear both labels and hide the icon.
 */
using UnityEngine;

public class BaseEquipItemAbility : MonoBehaviour {

    public UISprite _abilityIcon;
    public UILabel _abilityValue;
    public UILabel _abilityGap;

	private void Start () {
	
	}
	
	private void Update () {
	
	}

	public void OtherHide()
	{
		_abilityValue.text = string.Empty;
		_abilityGap.text = string.Empty;

		_abilityIcon.gameObject.SetActive(false);
	}

    public void Hide()
    {
		_abilityValue.text = string.Empty;
		_abilityGap.text = string.Empty;

		_abilityIcon.gameObject.SetActive(false);
    }

    public void Set(string abilityName, int abilityValue, bool isBgActive = false, int abilityGap = 0, bool isGapActive = false)
    {
        _abilityIcon.gameObject.SetActive(true);
        _abilityIcon.spriteName = abilityName;
        _abilityValue.text = abilityValue.ToString();

		if(!isGapActive)
		{
		    _abilityGap.text = string.Empty;
		}
		else
		{
			// The gap uses NGUI color tags. A gap of 0 or more is green with a plus sign, as in
			// "(+3)". A negative gap is red and shows the absolute value, so -5 becomes "(-5)".
			if (abilityGap >= 0)
			{
				_abilityGap.text = "[0cd417](+" + abilityGap + ")";
			}
			else
			{
				_abilityGap.text = "[ff0000](-" + Mathf.Abs(abilityGap) + ")";
			}
		}
    }
}
