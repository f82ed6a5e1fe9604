using UnityEngine;

/// <summary>
/// 우편함 목록의 한 줄. 누르면 우편 팝업(MailPopUpUI, Title 에 우편 id)을 연다.
/// </summary>
public class MailBarObject : MonoBehaviour
{
	public UILabel title;
	public UILabel arrivalDate;
	public GameObject newMark;

	private string _mailId;

	public void SetMail(string mailId)
	{
		_mailId = mailId;

		MailInfo mail = DataController.Instance.Player.Mails[mailId];
		title.text = mail.Title;
		arrivalDate.text = mail.ShortenArrivalDate;
		newMark.SetActive(!mail.IsRead);
	}

	void OnClick()
	{
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.Mail, _mailId);
	}
}
