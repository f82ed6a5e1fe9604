/*
 * Base for menu panels. SetUI activates the object and plays its required UIPlayTween forward, and
 * OutUI deactivates it. Each plays an optional sound only when CheckPlaySound approves the
 * object's name. Clearing isSoundOn mutes one close; OutUI turns it back on afterward.
 */
using UnityEngine;
[RequireComponent(typeof(UIPlayTween))]
public class BaseMenuUI : MonoBehaviour
{
	public PlaySound openPopupSound;
	public PlaySound closePopupSound;
	
	public bool isSoundOn = true;
	
	virtual public void SetUI()
	{
		this.gameObject.SetActive(true);
		this.gameObject.GetComponent<UIPlayTween>().Play(true);
		if(isSoundOn && CheckPlaySound(this.name) && openPopupSound != null)
		{
			openPopupSound.Play();
		}
	}
	
	virtual public void UpdateUI()
	{
		
	}
	
	virtual public void OutUI()
	{		
		// The activeSelf check plays the close sound only if the panel was actually showing.
		if(isSoundOn && CheckPlaySound(this.name) && this.gameObject.activeSelf && closePopupSound != null)
		{
			closePopupSound.Play();
		}
		this.gameObject.SetActive(false);
		if(!isSoundOn)
		{
			isSoundOn = true;
		}
	}
	
	public bool CheckPlaySound(string name)
	{	
		// In the Home or Intro scene, any non-null PopUpLogic sub-menu name matches. Elsewhere,
		// only the currently open popup's sub-menu matches. The five fixed names below pass in any
		// scene.
		if(SceneController.Instance != null && (SceneController.Instance.CurrentScene == Scene.Home || SceneController.Instance.CurrentScene == Scene.Intro))
		{
			for(int i = 0; i < PopUpLogic.Instance.subMenus.Length; ++i)
			{
				if(PopUpLogic.Instance.subMenus[i] == null) continue;
				if(name.Equals(PopUpLogic.Instance.subMenus[i].name))
				{
					return true;
				}
			}
		}
		else
		{
			if(PopUpLogic.Instance != null && PopUpLogic.Instance.CurrentPopUpIndex >= 0)
			{
				var m = PopUpLogic.Instance.GetSubMenu((PopUpMenu)PopUpLogic.Instance.CurrentPopUpIndex);	
				if(m == null) return false;
				if(name.Equals(m.name))
				{
					return true;
				}
			}
		}
		
		if(name.Equals("MonsterDetailMain")) return true;	
		if(name.Equals("EquipItemBox")) return true;	
		if(name.Equals("SkillUp")) return true;	
		if(name.Equals("SortingPanel")) return true;	
		if(name.Equals("FormationLevelUpUI")) return true;	
		
		return false;
	}
}
