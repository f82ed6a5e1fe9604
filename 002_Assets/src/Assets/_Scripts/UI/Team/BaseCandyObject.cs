/*
 * Base class for clickable candy slots. SetCandy records the id and, for a non-empty id, reads the
 * player's candy to set the tier and sprite. NGUI clicks are forwarded to the subclass through
 * CallWhenClick.
 */
using UnityEngine;

public abstract class BaseCandyObject : MonoBehaviour
{
    public UISprite thumb;
	protected string _id;
	private bool _isDown;
	private bool _isDrag;
	private bool _elapsedTime;
    private int _tier;
	private float CHECK_TIME = 0.3f;

	public int Tier
	{
		get { return _tier; }
	}

	public string ID
	{
		get { return _id;}
	}

    public virtual void SetCandy(string candyId)
    {
		_id = candyId;
        if (!string.IsNullOrEmpty(candyId))
        {
            var temp = DataController.Instance.Player.Candies[candyId];
            // Tier 3 gives the sprite name Candy_003.
            var spriteName = "Candy_" + temp.Tier.ToString("000");
            _tier = temp.Tier;
            thumb.spriteName = spriteName;
            thumb.gameObject.SetActive(true);
		}
        else
        {
            thumb.gameObject.SetActive(false);
        }
    }

    private void OnClick()
    {
		CallWhenClick();
    }

    protected abstract void CallWhenClick();

}
