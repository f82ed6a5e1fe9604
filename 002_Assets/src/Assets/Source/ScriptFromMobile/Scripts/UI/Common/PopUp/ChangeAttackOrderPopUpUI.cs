/*
 * Edits the attack order of the static TargetDeck through six slots, which the caller must set
 * before SetUI. Awake builds the slot objects, and each one links back to this popup. Slot taps
 * reach SelectSlot, which either assigns a free order number or swaps two slots. On close, OutUI
 * fills any remaining gaps before refreshing the deck panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangeAttackOrderPopUpUI : BasePopUpUI
{
    public GameObject slotPrefab;
    public ChangeAttackOrderThumbObject[] slots;
    public UIGrid slotsRoot;

    public static DeckInfo TargetDeck;
    /// <summary>
    /// Holds -1 while no slot is waiting for a swap partner; otherwise it holds the index of the
    /// first tapped slot.
    /// </summary>
    public static int BaseSlotPosition;

	/// <summary>
	/// First tap: an unassigned slot (negative) gets the lowest free number, while an assigned slot
	/// becomes the swap base. Second tap: the two slots' values are swapped and the base is
	/// cleared. For example, with [0,-1,-1,-1,-1,5], tapping slot 1 assigns 1.
	/// </summary>
	public void SelectSlot(int slotPosition)
    {
        if (BaseSlotPosition < 0)
        {
            if (TargetDeck.AttackOrder[slotPosition] < 0)
            {
                TargetDeck.AttackOrder[slotPosition] = GetNotAssignedAttackOrder();

                TargetDeck.HaveUpdate = true;
            }
            else
            {
                BaseSlotPosition = slotPosition;
            }
        }
        else
        {
            // Both branches swap the values the same way, including when the base slot is still
            // negative.
            if (TargetDeck.AttackOrder[BaseSlotPosition] < 0)
            {
                int tempBaseSlotPosition = TargetDeck.AttackOrder[BaseSlotPosition];
                TargetDeck.AttackOrder[BaseSlotPosition] = TargetDeck.AttackOrder[slotPosition];
                TargetDeck.AttackOrder[slotPosition] = tempBaseSlotPosition;

                TargetDeck.HaveUpdate = true;
            }
            else
            {
                int tempBaseSlotPosition = TargetDeck.AttackOrder[BaseSlotPosition];
                TargetDeck.AttackOrder[BaseSlotPosition] = TargetDeck.AttackOrder[slotPosition];
                TargetDeck.AttackOrder[slotPosition] = tempBaseSlotPosition;

                TargetDeck.HaveUpdate = true;
            }

            BaseSlotPosition = -1;
        }

        UpdateUI();
    }

    public override void OnClickFirstButton()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

    public override void OnClickSecondButton()
    {
        ResetAttackOrder();
    }

    public override void OutUI()
    {
        SaveAttackOrder();
        MonsterDeckUI.CurrentSelectType = MonsterDeckUI.CommonOrPvpDeck;
        MonsterMenuLogic.Instance.CurrentSubPanel.UpdateUI();

        base.OutUI();
    }

    /// <summary>
    /// Clears every order to -1 but pins index 5 to 5, so the array needs at least six entries.
    /// </summary>
    public void ResetAttackOrder()
    {
        for (int i = 0; i < TargetDeck.AttackOrder.Length; i++)
        {
            TargetDeck.AttackOrder[i] = -1;
        }

        TargetDeck.AttackOrder[5] = 5;

        UpdateUI();
    }

    /// <summary>
    /// Fills each negative entry, left to right, with the smallest unused number. For example,
    /// [2,-1,0,-1,-1,5] leaves [1,3,4] unused and becomes [2,1,0,3,4,5].
    /// </summary>
    public void SaveAttackOrder()
    {
        List<int> defaultAttackOrder = new List<int>(){ 0, 1, 2, 3, 4, 5 };
        for (int i = 0; i < TargetDeck.AttackOrder.Length; i++)
        {
            defaultAttackOrder.Remove(TargetDeck.AttackOrder[i]);
        }

        if (defaultAttackOrder.Count > 0)
        {
            for (int i = 0; i < TargetDeck.AttackOrder.Length; i++)
            {
                if (TargetDeck.AttackOrder[i] < 0)
                {
                    TargetDeck.AttackOrder[i] = defaultAttackOrder.First();
                    TargetDeck.HaveUpdate = true;
                    defaultAttackOrder.RemoveAt(0);
                }
            }
        }
    }

    private int GetNotAssignedAttackOrder()
    {
        List<int> defaultAttackOrder = new List<int>(){ 0, 1, 2, 3, 4, 5 };
        for (int i = 0; i < TargetDeck.AttackOrder.Length; i++)
        {
            defaultAttackOrder.Remove(TargetDeck.AttackOrder[i]);
        }

        // Returns -1 once all six numbers are in use.
        return defaultAttackOrder.Count > 0 ? defaultAttackOrder.First() : -1;
    }

    void Awake()
    {
        slots = new ChangeAttackOrderThumbObject[6];
        for (int i = 0; i < 6; i++)
        {
            slots[i] = NGUITools.AddChild(slotsRoot.gameObject, slotPrefab).GetComponent<ChangeAttackOrderThumbObject>();
            slots[i].name = i.ToString();

            slots[i].popUpUI = this;
        }

        slotsRoot.Reposition();
    }

    void OnDisable()
    {
        // Clearing the static deck here means it must be set again before the next SetUI.
        TargetDeck = null;
    }

    void OnDestroy()
    {
        TargetDeck = null;
    }

    public override void SetUI()
    {
        base.SetUI();

        BaseSlotPosition = -1;

        // Only slots 0 to 4 hold deck monsters. Slot 5 always shows an empty code with order 5, so
        // UpdateUI skips it.
        for (int i = 0; i < 5; i++)
        {
            slots[i].SetThumb(i, TargetDeck.Monsters[i], TargetDeck.AttackOrder[i]);
        }
        slots[5].SetThumb(5, string.Empty, 5);
    }

    public override void UpdateUI()
    {
        for (int i = 0; i < 5; i++)
        {
            slots[i].UpdateAttackOrder(TargetDeck.AttackOrder[i]);
        }
    }
}
