/*
 * Bridges the game and the Android activity through Unity's Java interop. Each request builds a
 * comma-separated payload from fixed game and market identifiers plus player data from
 * DataController, then calls a named method on the current activity. Replies arrive through public
 * methods that take a string. They show popups, drive the network loading indicator, or, for
 * purchases, post the receipt fields to the game server and apply the verified result to player
 * data. The page-opening calls share one OnClose handler: each new call replaces it, and
 * OnCloseEvent runs it once and then clears it. The Java class handle is created on first use and
 * cached for later calls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Kept alive across scenes as a singleton; other code reaches it through the static Instance,
/// which stays null until the first Awake runs.
/// </summary>
public class PlugInManager : MonoBehaviour
{
    public static PlugInManager Instance;
    /// <summary>
    /// Set true by ShowYDBannerFullSize; while it is true, resuming the app on an intro scene
    /// closes the banner through IntroLogic.
    /// </summary>
    public bool isShowPopUp = false;
    public delegate void OnCloseEventHandler(string result);
    public event OnCloseEventHandler OnClose;
    /// <summary>
    /// Raw purchase result strings, appended by AddDontConsumeInfo and replayed in insertion order
    /// by SendConsumeItemData.
    /// </summary>
    List<string> _dontConsumes = new List<string>();
    /// <summary>
    /// Gates only the logs wrapped in an isDebug check; several other Debug.Log calls in this class
    /// run unconditionally.
    /// </summary>
    private bool isDebug = true;
    /// <summary>
    /// Cached handle to the Unity player Java class, created by the first native call and reused.
    /// Each call still re-reads currentActivity, so it reaches whichever activity is current at
    /// that moment.
    /// </summary>
    private AndroidJavaClass unityPlayerClass = null;

    void Awake()
    {
        // The first instance claims Instance and survives scene loads. Any later copy stops its
        // coroutines and destroys its whole GameObject, so other components on that object are
        // destroyed with it.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            StopAllCoroutines();
            Destroy(gameObject);
        }
    }

#region LANRILIX  // lanrilix msg(C# -> Java) //////////////////////////////////////////////////////////

	/// <summary>
	/// Target URL for OnMoveWebUrl, stored by ShowYDUpDater; because the field is public, it can
	/// also be assigned directly.
	/// </summary>
	public string webUrl;

    /// <summary>
    /// Fixed game identifier used as a payload field. RecivePurchaseItem writes the same literal
    /// into game_code separately, so changing it here does not change the receipt form.
    /// </summary>
    public string getYD_SDK_UseGameID()
    {
        string strGameID = "goh";
        return strGameID;
    }
    /// <summary>
    /// Fixed market identifier that every payload in this class carries.
    /// </summary>
    public string getYD_SDK_UseMarketType()
    {
        string marketType = "GP";
        return marketType;
    }

    public void Init()
    {
    }
    
    
    // lanrilix SDK 페이지 호출 함수 
    public void CallTypePage(YD_SDK_PageType Sdk_Type, OnCloseEventHandler _OnClose = null)
    {
	    // Payload fields in order: game id, page type, character id, package name, device name,
	    // device id, market, OS version, character name, then the literal end marker. Package name
	    // and OS version stay empty, which leaves empty fields between commas.
	    string strSendData = string.Empty;
        string GameId     = getYD_SDK_UseGameID();
        string marketType = getYD_SDK_UseMarketType();
        string characterId = DataController.Instance.Player.Id;
        string characterName = DataController.Instance.Player.Nickname;
        string DeviceId = GetDeviceModel();
        string DeviceName = DataController.Instance.Player.Nickname;
        string packagename = string.Empty;
        string device_os_ver = string.Empty;        
        
        	
        string pageType = null;
        
        // Page types map to the strings 1 through 6, and None sends an empty field. A value
        // matching no branch leaves pageType null, which string concatenation also writes as an
        // empty field.
        if(Sdk_Type == YD_SDK_PageType.None)
            pageType="";
        else if(Sdk_Type == YD_SDK_PageType.CS)
            pageType="1";
        else if(Sdk_Type == YD_SDK_PageType.ManToManQA)
            pageType="2";
        else if(Sdk_Type == YD_SDK_PageType.FAQ)
            pageType="3";
        else if(Sdk_Type == YD_SDK_PageType.EVENT)
            pageType="4";
        else if(Sdk_Type == YD_SDK_PageType.NOTICE)
            pageType="5";
        else if(Sdk_Type == YD_SDK_PageType.Terms)
            pageType="6";        
        
        // Example: for FAQ, player id 77, nickname Hero and device model X, this yields
        // goh,3,77,,Hero,X,GP,,Hero,end.
        strSendData = GameId +","  +pageType + ","  + characterId+ "," + packagename + "," + DeviceName + "," + DeviceId +","  +marketType + ","  + device_os_ver + "," + characterName + ",end";
        
        Debug.Log("strSendData : " + strSendData);        
        string[] strTemp = strSendData.Split(',');
           
        // Replaces any handler left by an earlier page call. Passing null clears it, so
        // OnCloseEvent later logs an error instead of calling back.
        OnClose = _OnClose;
                                                                 
        // Each native call in this class repeats this lazy creation of the cached class handle
        // before reading currentActivity.
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        // The whole payload reaches the activity's ShowCSCenter as a single string argument.
        jo.Call("ShowCSCenter", strSendData); 
    }

    public void DownLoadBannerImg()
    {
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        // No payload is built; only the activity method name is sent, with no arguments.
        jo.Call("DownYdWebViewImg"); 
    }
    
   
    
    public void SetWebView(OnCloseEventHandler oncloseEvent)
    {
        // Page 0 is not -100, so this shortcut always reaches WebViewInfoPage and stores the
        // handler.
        SetWebView(0, oncloseEvent);
    }
    
    public void SetWebView(int page_num, OnCloseEventHandler oncloseEvent)
    {
        if(isDebug)
            Debug.Log("page_num:" + page_num);
        
        // -100 returns before any native call or handler change, so the caller's oncloseEvent is
        // never stored or invoked.
        if(page_num == -100) {
            return;
        }
        
        page_num = 352;
        // Goes through the static Instance rather than this, so the request runs on the surviving
        // singleton.
        Instance.WebViewInfoPage(page_num, oncloseEvent);
    }
    
    private string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }
    
    public void WebViewInfoPage(int seqno, OnCloseEventHandler _OnClose)
    {
        // Builds the same positional layout as CallTypePage, with a literal device name and one
        // extra seqno field before end. That gives ten fields before the marker instead of nine.
        string strSendData = string.Empty;
        
        string GameId     = getYD_SDK_UseGameID();
        string marketType = getYD_SDK_UseMarketType();
        
        string characterId = DataController.Instance.Player.Id;
        string characterName = DataController.Instance.Player.Nickname;
     
        string DeviceId = GetDeviceModel();
        string DeviceName = "user_name";
        string packagename = string.Empty;
        string device_os_ver = string.Empty;
        
        string pageType = null;         // 웹뷰 타입
        pageType = "4";// 항상 고정

        // Example: with seqno 352 and the player above, this yields
        // goh,4,77,,user_name,X,GP,,Hero,352,end.
        strSendData = GameId +","  +pageType + ","  + characterId+ "," + packagename + "," + DeviceName + "," + DeviceId +","  +marketType + ","  + device_os_ver + "," + characterName +","  +seqno + ",end";
        if(isDebug)
            Debug.Log("strSendData : " + strSendData);
        
        // Same single-handler replacement as CallTypePage; a previous page's handler is discarded.
        OnClose = _OnClose;                                                    
                          
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        jo.Call("WebViewInfoPage", strSendData);     
    }    
#endregion

#region FAKELOGIN & LOGIN之

    /// <summary>
    /// Sends only the game and market ids (goh,GP,end). It also stores MoveUrl so that a later
    /// OnMoveWebUrl can open it.
    /// </summary>
    public void ShowYDUpDater(OnCloseEventHandler _OnClose, string MoveUrl)
    {
        string strSendData = string.Empty;
        string GameId = getYD_SDK_UseGameID();
        string marketType = getYD_SDK_UseMarketType();
              
        strSendData = GameId +","  + marketType +",end";

        OnClose = _OnClose;
        this.webUrl = MoveUrl;
        
        if(isDebug)
            Debug.Log("strSendData : " + strSendData);
         
                
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        jo.Call("ShowYDUpDater", strSendData);          
    }
    
    /// <summary>
    /// Opens whatever webUrl holds at call time with the system URL handler. ShowYDUpDater, or a
    /// direct assignment, has to set the field first.
    /// </summary>
    public void OnMoveWebUrl()
    {
        if(isDebug)
            Debug.Log("MoveWebUrl : " + this.webUrl);
        
        Application.OpenURL(this.webUrl);
    }
    
    /// <summary>
    /// Delivers a native close result to the stored handler once. The handler is cleared after it
    /// runs, so a second result with no new page call reaches the error branch.
    /// </summary>
    private void OnCloseEvent(string result)
    {
        if(isDebug)
            Debug.Log("OnCloseEvent : " + result);
        
        if(this.OnClose != null){
            this.OnClose(result);
            this.OnClose = null;
        }
        else{
            Debug.LogError("OnCloseEvent nulllllllll");
        }
    }
    
#endregion

    void OnApplicationPause(bool pauseStatus)
    {
        // Acts only on resume, when pauseStatus is false; going into pause does nothing here.
        if(!pauseStatus)
        {
            // Only when an intro scene is current and a full-size banner was opened does resume
            // close the banner, passing an empty result string.
            if(SceneController.Instance._currentScene == Scene.FakeIntro || 
                SceneController.Instance._currentScene == Scene.Intro)
            {
                if(isShowPopUp){
                    IntroLogic.Instance.OnCloseBanner("");
                }
            }
        }
    }

    public void ShowYDBannerFullSize(OnCloseEventHandler _OnClose)
    {
        // Marks the banner as shown before the native call so the resume check in
        // OnApplicationPause can close it. The payload is goh,type4,GP,end.
        isShowPopUp = true;
        string strSendData = string.Empty;
        string banner = "type4";
        string GameId = getYD_SDK_UseGameID();
        string marketType = getYD_SDK_UseMarketType();
 
              
        strSendData = GameId +","  + banner +","  + marketType +",end";

        OnClose = _OnClose;
       
        if(isDebug)
            Debug.Log("strSendData : " + strSendData);
        
                
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        jo.Call("ShowYDBannerFullSize", strSendData); 
    }
    public void ShowExitBanner(OnCloseEventHandler _OnClose)
    {
        string strSendData = string.Empty;

        string GameId = getYD_SDK_UseGameID();
        string marketType = getYD_SDK_UseMarketType();


        // Market comes first and the game id second here (GP,goh,end), the reverse of the order in
        // the other calls.
        strSendData =  marketType +","+ GameId+",end";


        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        jo.Call("ShowExitPopUp", strSendData); 
    } 
    
    /// <summary>
    /// 친구초대 - code 클립보드 복사
    /// </summary>
    /// <param name="copyData"> 복사하고자 하는 값</param>
    public void CopyClipBoard(string copyData)
    {
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        jo.Call("CopyClipBoard", copyData); 
    }

    public void ShowCharacterView(string charName, string charIndex, string spriteIndex, string nickName)
    {
        if(unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        // The string array is itself used as the params object[] argument through array
        // covariance, so the Java method receives four separate string arguments, not one array.
        jo.Call("ShowCharacterInfo", new string[]{charName,charIndex, spriteIndex, nickName}); 
    }

    public void AddAlarm(string alarmSecond, int alarmId, string alarmMsg, string alarmTitle)
    {
        Debug.Log("AddAlarm " + alarmSecond);
        try
        {
            // Seconds, id, message and title are joined with commas and no end marker; for
            // example, 3600, 7, Hi and Title give 3600,7,Hi,Title.
            string sendData = alarmSecond + "," + alarmId + "," + alarmMsg + "," + alarmTitle;
            Debug.Log("AddAlarm : " + sendData);
            if (unityPlayerClass == null)
                unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("AddAlarm", sendData);
        }
        catch(Exception e)
        {
        }
    }
#region INAPPBILING 之

    public void AlarmClear()
    {
        if (unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        // An empty string array becomes an empty argument list, so ClearAlarm is invoked with no
        // arguments.
        jo.Call("ClearAlarm", new string[0]);
    }


    public void PurchaseItem(string productID)
    {
        if (unityPlayerClass == null)
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");                     
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");                    
        // Only starts the native purchase with the product id; nothing here waits for the outcome.
        jo.Call("ItemPurchase", productID); 
    }


    /// <summary>
    /// 결제단계 자체 성공
    /// </summary>
    /// <param name="resultData"></param>
    public void AddDontConsumeInfo(string resultData)
    {
        string[] results = resultData.Split(',');
        // Stores the raw result string for later replay and hides the network loading indicator
        // that ScreenLoading shows.
        _dontConsumes.Add(resultData);
        SceneController.Instance.networkLoading.Play(false);
    }

    /// <summary>
    /// 처리
    /// </summary>
    /// <returns></returns>
    public IEnumerator SendConsumeItemData()
    {
        // Replays queued results in insertion order through RecivePurchaseItem and yields one
        // frame after each, so it has to run as a coroutine through StartCoroutine.
        for (int i = 0; i < _dontConsumes.Count; i++)
        {
            RecivePurchaseItem(_dontConsumes[i]);
                yield return null;
        }
    }

    /// <summary>
    /// 오류 표시
    /// </summary>
    /// <param name="resultCode"></param>
    public void BillingMsgPopUp(string resultCode)
    {
        Debug.Log("BillingMsgPopUp : " + resultCode);
        // Hides the loading indicator before choosing a message, so it is gone whichever popup
        // opens.
        SceneController.Instance.networkLoading.Play(false);
        // Most cases format the raw code string into the localized text; the default formats the
        // parsed integer instead. For example, -107 uses Billing-105Error with -107 substituted,
        // while -110 shows CancelBuyItem with no formatting.
        switch (resultCode.ToInt())
        {
            case -105:
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("Billing-105Error_1"));
                break;
            case -106: // 해당 상품 권한 없음
            case -107: // 연결안됨
            case -901: // 초기화 실패
            case -902: // 재시도 가능
                System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb1.AppendFormat(LangaugeController.Instance.GetText("Billing-105Error"), resultCode).ToString());
                break;
            case -108: // activity null 로 널 처리
                System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb2.AppendFormat(LangaugeController.Instance.GetText("Billing-108Error"), resultCode).ToString());
                break;
            case -109: // 전송중
                System.Text.StringBuilder sb3 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb3.AppendFormat(LangaugeController.Instance.GetText("Billing-109Error"), resultCode).ToString());
                break;
            case -904: // 아이템 만료 OK
            case -906: // 아이템 만료
                System.Text.StringBuilder sb4 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb4.AppendFormat(LangaugeController.Instance.GetText("Billing-904Error"), resultCode).ToString());
                break;
            case -905: // 이미 소유중
                System.Text.StringBuilder sb5 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb5.AppendFormat(LangaugeController.Instance.GetText("Billing-905Error"), resultCode).ToString());
                break;
            case -110:
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("CancelBuyItem"));
                break;
            default:
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("CancelBuyItem"), sb.AppendFormat(LangaugeController.Instance.GetText("BillngError1").ToString(), resultCode.ToInt()).ToString());
                break;
        }
    }

    /// <summary>
    /// XignCode 유저 Id 설정
    /// </summary>
    /// <param name="userId"></param>
    public void SetXignCodeUserId(string userId)
    {
        if (unityPlayerClass == null)
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SetUserXignCode", userId);
    }

    /// <summary>
    /// 결제 결과 표시
    /// </summary>
    /// <param name="resultData"></param>
    public void RecivePurchaseItem(string resultData)
    {
        // Expected fields: [0] status, [1] auth key, [2] order id, [3] product key into
        // ProductInfos. Only status 1 or 2 reads the later fields, so an error string can be a
        // single field. Example: 1,AK,OR5,p01 posts the product code for p01, auth_key AK and
        // order_id OR5.
        string[] resultDatas = resultData.Split(',');
        switch (resultDatas[0])
        {
            case "1":
            case "2": // 유니티 서버로 리시트 검증 요청
                WWWForm dataForm = new WWWForm();
                // Defaults to the soul-stone process; a store type other than the two handled
                // below keeps this default.
                Process buyProcess = Process.SHOP_SOUL_STONE;
                switch (DataController.Instance.ProductInfos[resultDatas[3]].StoreType)
                {
                    case StoreType.SoulShop:
                        // Soul-shop products with SortOrder 0 use the monthly process, which later
                        // takes its own reward path.
                        if (DataController.Instance.ProductInfos[resultDatas[3]].SortOrder == 0)
                        {
                            buyProcess = Process.SHOP_SOUL_STONE_MONTHLY;
                        }
                        else
                            buyProcess = Process.SHOP_SOUL_STONE;
                        break;
                    case StoreType.PakageShop:
                        buyProcess = Process.SHOP_PACKAGE;
                        break;
                }
                dataForm.AddField("product_code", DataController.Instance.GetProductCode(resultDatas[3]));
                dataForm.AddField("game_code", "goh");
                dataForm.AddField("auth_key", resultDatas[1]);
                dataForm.AddField("order_id", resultDatas[2]);
                
                // The request completes later. The lambda captures resultDatas and buyProcess, and
                // everything inside it runs only when the server answers.
                NetworkController.Instance.RequestToGameServer(buyProcess, dataForm, true, (result) =>
                {
                    // error_code must be the string 0. Anything else shows a generic error whose
                    // confirm button closes the popup and loads FakeIntro.
                    if (result["error_code"].ToString() == "0")
                    {
                        // int.Parse throws if result_code is not an integer.
                        int resultValue = int.Parse(result["contents"]["result_code"].ToString());

                        Debug.Log("resultValue : " + resultValue);
                        Debug.Log("billIngStatus : " + result["contents"]["billInfo"]["status"].ToString());
                        // A result_code of 0 goes on to the billing status, and 1 has its own
                        // message. Every other value shows the critical error with the billing
                        // status appended.
                        switch (resultValue)
                        {
                            case 0: // 성공
                                string billIngStatus = result["contents"]["billInfo"]["status"].ToString();
                                switch (billIngStatus)
                                {
                                    case "200": // 정상
                                        // Purchase tracking is sent only when the target server is
                                        // Live, with the currency fixed to KRW and the product's
                                        // stored price.
                                        if (NetworkController.Instance.targetServer == ServerType.Live)
                                        {
                                            TapjoyContoroller.TrackPurchase(DataController.Instance.ProductInfos[resultDatas[3]].ProductId, "KRW", DataController.Instance.ProductInfos[resultDatas[3]].Price);
                                        }
                                        switch (buyProcess)
                                        {
                                            // Monthly path: refreshes mail, prepares the
                                            // pay-complete popup, resets package VIP data, sets
                                            // Residual_day to 29 and adds mon_fday_bonus soul
                                            // stones, then opens popup 46.
                                            case Process.SHOP_SOUL_STONE_MONTHLY:
                                                DataController.Instance.GetLatestMail(true, false);
                                                (PopUpLogic.Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>()).BackUp(DataController.Instance.ProductInfos[resultDatas[3]], result["contents"]["is_gift"].ToInt() == 1, Process.SHOP_SOUL_STONE_MONTHLY);
                                                DataController.Instance.Player.VipInfo.ResetPackageVipData(result["contents"]["vip_info"]);
                                                DataController.Instance.Player.Residual_day = 29;
                                                
                                                DataController.Instance.Player.SoulStone += result["contents"]["mon_fday_bonus"].ToInt();
                                                PopUpLogic.Instance.OpenPopUp(46);
                                                break;
                                            default:
                                                // VIP rewards are applied only when the cached grade
                                                // is greater than the vip_grade in the response.
                                                if (DataController.Instance.Player.VipInfo.Grade > result["contents"]["vip_info"]["vip_grade"].ToInt())
                                                {
                                                    DataController.Instance.SetVipReward(result["contents"]["vip_inven_reward"].ToInt(), result["contents"]["vip_cost_reward"].ToInt(), result["contents"]["vip_bp_reward"].ToInt());
                                                }
                                                switch (DataController.Instance.ProductInfos[resultDatas[3]].StoreType)
                                                {
                                                    case StoreType.SoulShop:
                                                        //소유하고 있는 첫구매보상 여부의 마일스톤.
                                                        int checkValue = DataController.Instance.CheckValue;
                                                        // hasItem becomes true when CheckBitValue reports
                                                        // the product's first-purchase flag absent; the flag
                                                        // value is then added. Product codes 1 to 6 use 512
                                                        // through 16384, doubling at each step, and other
                                                        // codes leave hasItem false. Example: product code 2
                                                        // with CheckValue 512, if the 1024 flag is reported
                                                        // absent, adds 1024 to give 1536.
                                                        bool hasItem = false;

                                                        switch (DataController.Instance.GetProductCode(resultDatas[3]))
                                                        {
                                                            case 1: // 첫구배 보상 시즌 1
                                                                hasItem = hasItem || !checkValue.CheckBitValue(512);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 512;
                                                                }
                                                                break;
                                                            case 2: // 첫구매 보상 시즌 2
                                                                hasItem = hasItem || !checkValue.CheckBitValue(1024);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 1024;
                                                                }
                                                                break;
                                                            case 3: // 첫구매 보상 시즌 3
                                                                hasItem = hasItem || !checkValue.CheckBitValue(2048);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 2048;
                                                                }
                                                                break;
                                                            case 4: // 첫구매 보상 시즌 4
                                                                hasItem = hasItem || !checkValue.CheckBitValue(4096);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 4096;
                                                                }
                                                                break;
                                                            case 5: // 첫구매 보상 시즌 5
                                                                hasItem = hasItem || !checkValue.CheckBitValue(8192);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 8192;
                                                                }
                                                                break;
                                                            case 6: // 첫구매 보상 시즌 6
                                                                hasItem = hasItem || !checkValue.CheckBitValue(16384);
                                                                if (hasItem)
                                                                {
                                                                    DataController.Instance.CheckValue += 16384;
                                                                }
                                                                break;
                                                        }

                                                        // With a BattleLogic instance, the confirmation
                                                        // popup's Close button runs OpenContinuePopUp.
                                                        // Otherwise the pay-complete popup is prepared and
                                                        // popup 46 opens. Both branches add the first
                                                        // package value to SoulStone.
                                                        if (BattleLogic.Instance != null)
                                                        {
                                                            DataController.Instance.Player.VipInfo.ResetSoulStoneVipData(result["contents"]["vip_info"]);
                                                            DataController.Instance.Player.SoulStone += DataController.Instance.ProductInfos[resultDatas[3]].PackgeInfos[0].PackgeValue;
                                                            // Mail is refreshed only when the server reports VIP
                                                            // bonuses or a gift, or when the first-purchase flag
                                                            // was just added.
                                                            if (result["contents"]["vip_info"]["vip_bonus_cnt"].ToInt() > 0 || result["contents"]["is_gift"].ToInt() == 1 || hasItem)
                                                            {
                                                                DataController.Instance.GetLatestMail(true, false);
                                                            }
                                                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleBuySoulStone"), LangaugeController.Instance.GetText("ContentBuySoulStone"), new ButtonInfo("Close", ButtonType.PositiveButton, BattleLogic.Instance.OpenContinuePopUp));
                                                        }
                                                        else
                                                        {
                                                            (PopUpLogic.Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>()).BackUp(DataController.Instance.ProductInfos[resultDatas[3]], result["contents"]["is_gift"].ToInt() == 1, buyProcess);
                                                            DataController.Instance.Player.VipInfo.ResetSoulStoneVipData(result["contents"]["vip_info"]);
                                                            if (result["contents"]["vip_info"]["vip_bonus_cnt"].ToInt() > 0 || result["contents"]["is_gift"].ToInt() == 1 || hasItem)
                                                            {
                                                                DataController.Instance.GetLatestMail(true, false);
                                                            }
                                                            DataController.Instance.Player.SoulStone += DataController.Instance.ProductInfos[resultDatas[3]].PackgeInfos[0].PackgeValue;
                                                            PopUpLogic.Instance.OpenPopUp(46);
                                                        }
                                                        break;
                                                    case StoreType.PakageShop:
                                                        (PopUpLogic.Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>()).BackUp(DataController.Instance.ProductInfos[resultDatas[3]], result["contents"]["is_gift"].ToInt() == 1, buyProcess);
                                                        DataController.Instance.Player.VipInfo.ResetPackageVipData(result["contents"]["vip_info"]);
                                                        // Marks the purchased product sold out by comparing
                                                        // each dictionary value, by reference, with the
                                                        // entry for resultDatas[3].
                                                        for (int i = 0; i < DataController.Instance.ProductInfos.Count; i++)
                                                        {
                                                            ProductInfo productInfo = DataController.Instance.ProductInfos.ElementAt(i).Value;
                                                            if (productInfo == DataController.Instance.ProductInfos[resultDatas[3]])
                                                            {
                                                                productInfo.IsSoldOut = true;
                                                            }
                                                        }
                                                        // Package purchases refresh mail unconditionally,
                                                        // unlike the soul-shop path.
                                                        DataController.Instance.GetLatestMail(true, false);
                                                        PopUpLogic.Instance.OpenPopUp(46);
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case "208": // 이미 있음
                                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleErrorBilling"), LangaugeController.Instance.GetText("BillingError208"));
                                        break;
                                    // Any other billing status, after a result_code of 0, shows
                                    // the critical billing error.
                                    default:
                                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleErrorBilling"), LangaugeController.Instance.GetText("CriticalBillingError"));
                                        break;
                                }
                                break;
                            case 1:
                                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleErrorBilling"), LangaugeController.Instance.GetText("BillingError1"));
                                break;
                            case 2:
                                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleErrorBilling"), LangaugeController.Instance.GetText("CriticalBillingError") + "\nErrorCode : " + result["contents"]["billInfo"]["status"].ToString());
                                break;
                            default:
                                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleErrorBilling"), LangaugeController.Instance.GetText("CriticalBillingError") + "\nErrorCode : " + result["contents"]["billInfo"]["status"].ToString());
                                break;
                        }
                    }
                    else
                    {
                        // SendMessage calls SceneController's LoadScene by name, passing FakeIntro
                        // as its argument.
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro); }));
                    }
                });
                break;
            // Other status codes mirror BillingMsgPopUp's messages but match on strings, so the
            // raw first field is formatted into the text. Unmatched values show
            // CriticalBillingError under a CancelBuyItem title.
            case "-105": // 사용자 구매 취소
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("Billing-105Error_1"));
                break;
            case "-106": // 해당 상품 권한 없음
            case "-107": // 연결안됨
            case "-901": // 초기화 실패
            case "-902": // 재시도 가능
                System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb1.AppendFormat(LangaugeController.Instance.GetText("Billing-105Error"), resultDatas[0]).ToString());
                break;
            case "-108": // activity null 로 널 처리
                System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb2.AppendFormat(LangaugeController.Instance.GetText("Billing-108Error"), resultDatas[0]).ToString());
                break;
            case "-109": // 전송중
                System.Text.StringBuilder sb3 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb3.AppendFormat(LangaugeController.Instance.GetText("Billing-109Error"), resultDatas[0]).ToString());
                break;
            case "-904": // 아이템 만료 OK
            case "-906": // 아이템 만료
                System.Text.StringBuilder sb4 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb4.AppendFormat(LangaugeController.Instance.GetText("Billing-904Error"), resultDatas[0]).ToString());
                break;
            case "-905": // 이미 소유중
                System.Text.StringBuilder sb5 = new System.Text.StringBuilder();
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), sb5.AppendFormat(LangaugeController.Instance.GetText("Billing-905Error"), resultDatas[0]).ToString());
                break;
            case "-110":
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("CancelBuyItem"));
                break;
            default:
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("CancelBuyItem"), LangaugeController.Instance.GetText("CriticalBillingError"));
                break;
        }
    }

    /// <summary>
    /// 핵인증 실패
    /// </summary>
    /// <param name="resultCode"></param>
    public void XignCodeHackLogin(string resultCode)
    {
        System.Text.StringBuilder sb5 = new System.Text.StringBuilder();
        // Formats the localized XignCodeError template with the parsed code. The popup's only
        // button quits the application.
        string XignCodeMessage = sb5.AppendFormat(LangaugeController.Instance.GetText("XignCodeError").ToString(), resultCode.ToInt()).ToString();
        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText(XignCodeMessage), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
        {
            Application.Quit();
        }));
    }

#endregion

#region About Loading

    /// <summary>
    /// 로딩 Cotroller 관리
    /// </summary>
    /// <param name="result"></param>
    public void ScreenLoading(string result)
    {
        Debug.Log("ScreenLoading");
        // Shows the network loading indicator; BillingMsgPopUp and AddDontConsumeInfo hide it
        // again.
        SceneController.Instance.networkLoading.Play(true);
    }

#endregion
}
