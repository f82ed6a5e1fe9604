/*
 * One slot of the attack-order popup. SetThumb shows a monster thumbnail only for positions below
 * 5 and then draws the order. UpdateAttackOrder compares the static
 * ChangeAttackOrderPopUpUI.BaseSlotPosition with this slot's Position to show the base or target
 * icon, so Position must be set before it runs. Clicks on slots 0 to 4 are passed to
 * popUpUI.SelectSlot.
 */
using UnityEngine;

public class ChangeAttackOrderThumbObject : BaseThumbObject
{
    public GameObject thumbRoot;
    public GameObject iconRoot;
    public GameObject baseIcon;
    public GameObject targetIcon;
    public UILabel currentAttackOrder;
    public UISprite buttonBase;
    public ChangeAttackOrderPopUpUI popUpUI;

    private int _attackOrder;
    private int _position;

    public int AttackOrder
    {
        get { return _attackOrder; }
        set { _attackOrder = value; }
    }

    public int Position
    {
        get { return _position; }
        set { _position = value; }
    }

    public void SetThumb(int position, string monsterId, int attackOrder)
    {
        // Positions 5 and above get no monster thumbnail but still show their order.
        if (position < 5)
        {
            thumbRoot.SetActive(true);
            base.SetThumb(monsterId);
        }
        else
        {
            thumbRoot.SetActive(false);
        }
        Position = position;
        UpdateAttackOrder(attackOrder);
    }

    public void UpdateAttackOrder(int attackOrder)
    {
        AttackOrder = attackOrder;

        // A negative order marks an empty slot, shown with no label and no icons.
        if (AttackOrder < 0)
        {
            currentAttackOrder.text = string.Empty;
            buttonBase.spriteName = "Slot_Empty";
            targetIcon.SetActive(false);
            baseIcon.SetActive(false);
        }
        else
        {
            // The label is one-based and the sprite zero-based. For example, order 2 shows "3" on
            // sprite "Slot_2".
            currentAttackOrder.text = (AttackOrder + 1).ToString();
            buttonBase.spriteName = "Slot_" + AttackOrder;

            // A negative BaseSlotPosition means no base is chosen yet. Otherwise the matching slot
            // is the base and every other slot is marked as a target.
            if (ChangeAttackOrderPopUpUI.BaseSlotPosition < 0)
            {
                targetIcon.SetActive(false);
                baseIcon.SetActive(false);
            }
            else if (ChangeAttackOrderPopUpUI.BaseSlotPosition == this.Position)
            {
                baseIcon.SetActive(true);
                targetIcon.SetActive(false);
            }
            else
            {
                baseIcon.SetActive(false);
                targetIcon.SetActive(true);
            }
        }
    }

    public override void CallWhenClick()
    {
        if (this.Position < 5)
            popUpUI.SelectSlot(this.Position);
    }

    protected override void CallWhenLongClick()
    {

    }
}
