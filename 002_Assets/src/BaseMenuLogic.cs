/*
 * Base behaviour for a menu screen made of sub-panels addressed by index; the current panel comes
 * from MenuLogic.Instance.CurrentSub, and SetMenu and OutMenu forward to that panel's SetUI or
 * OutUI.
 */
using UnityEngine;

public class BaseMenuLogic : MonoBehaviour
{
    public BaseMenuUI[] subMenus;

    void OnEnable()
    {
        // With no DataController instance yet, the scene at build index 1 is loaded instead.
        if (DataController.Instance == null)
        {
            Application.LoadLevel(1);
        }
    }

    public virtual BaseMenuUI CurrentSubPanel
    {
        get { return subMenus[MenuLogic.Instance.CurrentSub]; }
    }
  
    public virtual void SetMenu(int subMenu)
    {
        subMenus[subMenu].SetUI();
    }

    public virtual void OutMenu(int subMenu)
    {
        subMenus[subMenu].OutUI();
    }

    public virtual void OnClickMenu(GameObject target)
    {
    }

    public virtual void BackMenu()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Home);
    }
}
