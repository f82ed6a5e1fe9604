/*
 * Shows one equipment piece slot: the pieces needed, the pieces held, and how many whole items the
 * held pieces can make. On click it opens the equipment info popup in piece mode for that index.
 */
using UnityEngine;

public class EquipPieceBoxThumbObject : BaseThumbObject {
	
	public UILabel canGet;
	public UILabel need;
	public UILabel have;
	public CustomUISpriteAnimation cover;
	
	public uint equipIndex;
	
	//초기화
	private void Start()
	{
	}
	
	//갱신
	private void Update()
	{
	}
	
	public  override void SetEquipPieceThumb(uint index)
	{
		equipIndex = index;
		
		// The piece cost comes from the info stored under 1 for this index.
		EquipmentInfo item = DataController.Instance.EquipmentInfos[index][1];
		
		need.text = item.PieceCount.ToString();

		have.text = DataController.Instance.Player.GetEquipPieceCount(index).ToString();

		// Integer division: 25 pieces held at a cost of 10 gives 2. The same quotient in getCount
		// hides the count label's parent when it is 0.
		canGet.text = (DataController.Instance.Player.GetEquipPieceCount(index) / item.PieceCount).ToString();
		
		int getCount = DataController.Instance.Player.GetEquipPieceCount(index) / item.PieceCount;
		
		// The thumbnail is greyed when no pieces are held; the count is read back from the have
		// label's text.
		thumb.color = have.text.ToInt() > 0 ? Color.white : Color.gray;

        canGet.transform.parent.gameObject.SetActive( getCount > 0);		
		
		//  이미지 변경
		base.SetEquipPieceThumb ( index );	
	}
	
	public override void CallWhenClick()
	{
		PopUpLogic.Instance.GetSubMenu( PopUpMenu.EquipItemInfo ).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipPiece;
        // The popup component is configured before OpenPopUp runs, so its type and id are already
        // in place when it opens.
        PopUpLogic.Instance.GetSubMenu( PopUpMenu.EquipItemInfo ).GetComponent<EquipInfoPopupUI>().EquipId = equipIndex;
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
	}
}
