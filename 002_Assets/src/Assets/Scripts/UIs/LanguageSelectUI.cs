/*
 * Routes language button clicks to handlers on this object. A handler compares the clicked
 * language with the one LangaugeController currently holds, stores the new choice in selectType
 * and opens a confirmation popup.
 */
using UnityEngine;



public class LanguageSelectUI : MonoBehaviour
{
    
    public UIButtonMessage _korButton;
    public UIButtonMessage _engButton;
    public UIButtonMessage _singaButton;
    public UIButtonMessage _japanButton;
    public UIButtonMessage _taiButton;
    public UIButtonMessage _chineseButton;
    
    

    
    /// <summary>
    /// Language picked by the most recent click that differed from the current language; it is
    /// written just before the popup opens.
    /// </summary>
    private LangaugeType selectType;
    
    private void Start()
    {
       // The button calls the method named by functionName on target, so each string must match a
       // handler's name exactly.
       _korButton.target = gameObject;
        _korButton.functionName = "OnKorClick";
        
        _engButton.target =  gameObject;
        _engButton.functionName = "OnEngClick";
        
         _japanButton.target = gameObject;
        _japanButton.functionName = "OnJapanClick";
        
     
        _taiButton.target = gameObject;
        _taiButton.functionName = "OnTaiClick";
        
       
        _chineseButton.target = gameObject;
        _chineseButton.functionName =  "OnChineseClick";
    }
    // Update is called once per frame
  private void Update()
    {
    }

  public void LanguageSelectOtherClick()
  {
      
  }
  
  
  private void OnKorClick()
  {
      // Returning here means re-selecting the active language opens no popup and leaves selectType
      // unchanged.
      if (LangaugeController.Instance._langaugeType== LangaugeType.Kor)
      {
          return;
      }
      selectType = LangaugeType.Kor;
      ShowSelectLanguagePopup();
      
  }

  private void ShowSelectLanguagePopup()
  {
      // Title and body text come from localized keys, and the Cancle button closes the popup.
      PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleChangeLanguage"),
          LangaugeController.Instance.GetText("ContentChangeLanguage"), new ButtonInfo("Confirm",
              ButtonType.PositiveButton, delegate
              {
                  return;

              }), new ButtonInfo("Cancle", ButtonType.NegativeButton, delegate() { PopUpLogic.Instance.ClosePopUp();

              }), null, null, null);
  }

  private void OnEngClick()
  {
      if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
      {
          return;
      }

      selectType = LangaugeType.Eng;
      ShowSelectLanguagePopup();
  }

  private void OnJapanClick()
  {

  }

  private void OnTaiClick()
  {
      
  }

  private void  OnChineseClick()
  {

  }
}
