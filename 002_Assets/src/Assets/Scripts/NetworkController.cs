/*
 * Runs the game's HTTP traffic through one persistent component. Game-server calls get extra
 * request fields and can be encrypted as Rijndael with 256-bit blocks. They then pass through the
 * shared Request coroutine, which blocks input with the scene's screen block, enforces a timeout
 * and hands failures to HandleNetworkError for retry or error popups. Server replies are decrypted
 * when needed, parsed as JSON and checked for security, ban and maintenance codes before the
 * caller's callback runs. RetryCount, CachedSendData and the michael/jack pair carry state from
 * one request to the next. Asset bundles and zip archives use separate download coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;
using SocketIO;
using UnityEngine;

public class NetworkController : MonoBehaviour 
{
    /// <summary>
    /// Concatenated and UTF-8 encoded into the cipher key by both EncryptRJ256 and DecryptRJ256.
    /// Because KeySize is 256, the combined bytes must total 32.
    /// </summary>
    public const string key_1 = "KEY1_PLACEHOLDER";
    public const string key_2 = "KEY2_PLACEHOLDER";
    /// <summary>
    /// Total seconds Request waits for a reply, measured with scaled Time.time, before treating the
    /// request as a timeout.
    /// </summary>
    private static readonly float CommonNetworkTimeout = 30f;
    /// <summary>
    /// Seconds LoadFromCacheOrDownload tolerates with no increase in progress. It is not a cap on
    /// total download time.
    /// </summary>
    private static readonly float AssetDownloadTimeOut = 60f;
    /// <summary>
    /// Static, so the number sent as viktor keeps rising across all requests and instances. The
    /// first request sends 1.
    /// </summary>
    private static int RequestCount = 1;
    public static NetworkController Instance;
    public string _michael;
	public string _jack;
    /// <summary>
    /// HandleNetworkError increments it on each failure. A successful Request or
    /// LoadFromCacheOrDownload, or a popup's restart, resets it to 0. RetryRequest treats the value
    /// 1 as the first retry.
    /// </summary>
    private int _retryCount;
    private int _maxRetryCount;
    private string _gamerServerURL;
    private string _assetBundleDownloadServersURL;
    private string _serverInfoUrl;
    private string _chatServerUrl;
    private string _assetBundleVersionInfo;
    private string _gameDataVersionInfo;
    public bool _onNetwork;
    private WWWForm _cachedSendData;   // Retry 를 위해

    public WWWForm CachedSendData
    {
        get { return _cachedSendData; }
        set { _cachedSendData = value; }
    }

    
    public NetworkExceptionType onTestMode;
    public ServerType targetServer;
    public bool isNetworkSecurity;
    public bool testForWait;
    

    /// <summary>
    /// Keeps the first instance across scene loads. A later duplicate stops its coroutines and
    /// removes this component.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this) 
        {
            StopAllCoroutines();
            DestroyImmediate(this);
        }

        MaxRetryCount = 3;
    }

    void OnDestroy()
    {
        if (Instance != null && Instance.Equals(this))
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Starts the request without waiting for or reading its response.
    /// </summary>
    public void SendToGameServer(string url, WWWForm sendData)
    {
        Send(GamerServerURL + url, sendData);
    }

    /// <summary>
    /// On the first retry (RetryCount 1) it adds is_retry to the cached plain form and encrypts it
    /// again. Later retries resend the form exactly as last sent. For example, if that first retry
    /// also fails, HandleNetworkError captures the re-encrypted form, and the next retry sends it
    /// unchanged.
    /// </summary>
    public void RetryRequest(string url, WWWForm sendData, bool isSetNetworkLoading, bool disableAfterScreenBlockAfterRequest, Action<WWW> callback)
    {
        if (CachedSendData != null)
        {
            if (RetryCount == 1)
            {
                CachedSendData.AddField("is_retry", 1);
                sendData = EncryptAndCachingSendData(CachedSendData);
                Debug.Log("===Retry==\n[Request URL] " + url + "\n[SendData Before Encrypt]\n" + Encoding.UTF8.GetString(sendData.data));
            }
        }
        StartCoroutine(Request(url, sendData, isSetNetworkLoading, disableAfterScreenBlockAfterRequest, callback));
    }

	/// <summary>
	/// Parses the reply text as JSON before calling back. Failed requests never reach the callback,
	/// because Request routes them to HandleNetworkError.
	/// </summary>
	public IEnumerator RequestTo(string url, WWWForm sendData, bool isSetNetworkLoading, Action<LitJson.JsonData> callback)
    {
		yield return  StartCoroutine(Request(url, sendData, isSetNetworkLoading, (obj) =>
		{
			if (callback != null) 
			{
                callback(LitJson.JsonMapper.ToObject(obj.text));
			}
		}));
    }
	
	public IEnumerator RequestTo(string url, WWWForm sendData, bool isSetNetworkLoading, Action<WWW> callback)
    {
		yield return  StartCoroutine(Request(url, sendData, isSetNetworkLoading, (obj) =>
		{
			if (callback != null) 
			{
                callback(obj);
			}
		}));
    }

    /// <summary>
    /// A GET request with no loading animation. The callback must be non-null, because the lambda
    /// calls it directly.
    /// </summary>
    public void GetTexture(string url, Action<byte[]> callback)
    {
        StartCoroutine(RequestTo(url, null, false, (WWW www) => callback(www.bytes)));
    }

    /// <summary>
    /// sendData must be non-null, because proc and user_id are added to it before posting to
    /// Server.php. The screen block is released after success.
    /// </summary>
    public void RequestToGameServer(Process process, WWWForm sendData, bool isSetNetworkLoading, Action<JsonData> callback)
    {        
        sendData.AddField("proc", (int)process);
        sendData.AddField("user_id", DataController.Instance.Player.Id);

        StartCoroutine(RequestToGameServer("Server.php", sendData, isSetNetworkLoading, true, callback));
    }

    public IEnumerator RequestToGameServer(string url, WWWForm sendData, bool isSetNetworkLoading, Action<JsonData> callback)
    {
		yield return StartCoroutine(RequestToGameServer(url, sendData, isSetNetworkLoading, true, callback));
    }
    
    /// <summary>
    /// Keeps the unencrypted form for RetryRequest, then Base64-encodes the raw form bytes and
    /// encrypts that text. For example, 30 form bytes become 40 Base64 characters, padded to 64
    /// bytes (two 32-byte blocks) and sent as an 88-character teemo field.
    /// </summary>
    public WWWForm EncryptAndCachingSendData(WWWForm sendData)
    {
        CachedSendData = sendData;
        String sendData_Text = System.Convert.ToBase64String(sendData.data);
        sendData_Text = NetworkController.EncryptRJ256(sendData_Text, "SHARED_IV_PLACEHOLDER_32_CHARS__");
        
        sendData = new WWWForm();
        sendData.AddField("teemo", sendData_Text);
        return sendData;
    }    

    /// <summary>
    /// Sends a form to the game server and decrypts and vets the reply. A null form clears
    /// CachedSendData, so a later retry cannot resend stale data.
    /// </summary>
    public IEnumerator RequestToGameServer(string url, WWWForm sendData, bool isSetNetworkLoading,
        bool disableAfterScreenBlockAfterRequest, Action<JsonData> callback)
    {
        if (sendData != null)
        {
            //SecurityLogic
            if (string.IsNullOrEmpty(jack) == false && string.IsNullOrEmpty(michael) == false)
            {
                // The stored jack is decrypted using michael as the IV. The result is encrypted
                // again under a fresh GUID, and both go back to the server, so every secured
                // request rotates the IV.
                string IV = NetworkController.DecryptRJ256(jack, michael);

                // A GUID with its dashes removed is 32 hex characters, exactly the 32-byte IV a
                // 256-bit block size needs.
                string new_guid = Guid.NewGuid().ToString().Replace("-", string.Empty);
                string encrypteNewSecurityKey = NetworkController.EncryptRJ256(IV, new_guid);

                sendData.AddField("michael", new_guid);
                sendData.AddField("jack", encrypteNewSecurityKey);
            }
            //SecurityLogic End            
            
            sendData.AddField("viktor", RequestCount++);
            sendData.AddField("masteryi", 1);

            Debug.LogWarning("[Request URL] " + url + "\n[SendData Before Encrypt]\n" + Encoding.UTF8.GetString(sendData.data));
            // Logging happens before this step, so the log shows the plain fields while the server
            // receives only the teemo field.
            if (isNetworkSecurity)
            {
                sendData = EncryptAndCachingSendData(sendData);
            }
        }
        else
        {
            // RetryRequest checks this for null before adding is_retry.
            CachedSendData = null;
        }

		yield return	StartCoroutine(Request(GamerServerURL + url, sendData, isSetNetworkLoading, disableAfterScreenBlockAfterRequest, (obj) =>
		{
			// With a null callback the reply is not parsed. michael and jack are not updated, and
			// no security, ban or maintenance popup is shown.
			if (callback != null) 
			{    				
				JsonData data = null;    	
				if (isNetworkSecurity)
				{
					data = JsonMapper.ToObject(obj.text);
							
					// The encrypted payload sits in the ziggs field. Backslashes are stripped
					// before Base64 decoding, and the fixed IV matches the one used in
					// EncryptAndCachingSendData.
					string xxx = NetworkController.DecryptRJ256(data["ziggs"].ToString()
						.Replace("\\", string.Empty), "SHARED_IV_PLACEHOLDER_32_CHARS__");
					char ch = '\0';
					string endTrimmer = string.Empty;
					// DecryptRJ256 uses PaddingMode.None, so any NUL padding bytes survive
					// decryption. They must be removed before the text is parsed as JSON.
					xxx = Regex.Replace(xxx, ch.ToString(), endTrimmer);
						
					Debug.LogWarning(xxx);
								
					data = JsonMapper.ToObject(xxx);
		        }
		        else
		        {
					data = JsonMapper.ToObject(obj.text);
		        }
				// Stores the server-issued pair for the next request. A missing key throws, and
				// the exception is swallowed, so values already read before it stay in place.
				try
				{
					michael = data["michael"].ToString();
					jack = data["jack"].ToString();
				}catch(Exception)
				{
				}
				
				// Only Server.php replies are checked for these codes. Each branch returns early,
				// so the caller's callback never sees a security, ban or maintenance reply.
				if (url.Contains("Server.php"))
	            {
		            if (data["error_code"].ToString().Equals(CommonValue.SecurityErrorCode))
		            {
			            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("SecurityErrorTitle"), LangaugeController.Instance.GetText("SecurityErrorContents"),
								new ButtonInfo("Confirm",
							ButtonType.PositiveButton, () =>
							{
								RetryCount = 0;
                                PopUpLogic.Instance.ClosePopUp();
								SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
							}));
		                return;
	                }                    
					else if (JsonDataExtension.ToInt(data["contents"]["result_code"]) == 1001)
					{
						// The ban_valid and reason values are formatted into localized templates.
						// Confirming quits the application.
						String banTerm = LangaugeController.Instance.GetText("ban_valid");
						String banReason = LangaugeController.Instance.GetText("ban_reason");
						
		                StringBuilder builder = new StringBuilder();
						StringBuilder builder2 = new StringBuilder();
			            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("BanTitle"), builder.AppendFormat(banTerm, data["contents"]["ban_valid"]).ToString() + "\n\n" + builder2.AppendFormat(banReason, data["contents"]["reason"]).ToString(),
								new ButtonInfo("Confirm",
							ButtonType.PositiveButton, () =>
							{
								Application.Quit();
							}));
		                return;
					}
					//서버 점검
					else if (JsonDataExtension.ToInt(data["contents"]["result_code"]) == 1000)
					{
						// Code 1000 shows the server's message in Korean or English, depending on
						// the selected language, and then quits.
						String temp = string.Empty;
						if(LangaugeController.Instance._langaugeType == LangaugeType.Kor)
						{
							temp = data["server_message"].ToString();
						}
						else
						{
							temp = data["server_message_eng"].ToString();
						}

		                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("ServerCheck"), temp,
								new ButtonInfo("Confirm",
							ButtonType.PositiveButton, () =>
							{
								Application.Quit();
							}), null, null, null);
		                return;
					}
	            }

	            callback(data);
	        }
		}));
    }

    /// <summary>
    /// A POST is sent when a form is given, otherwise a GET.
    /// </summary>
    private void Send(string url, WWWForm sendData)
    {
        WWW www = sendData != null ? new WWW(url, sendData) : new WWW(url);
    }
    private IEnumerator Request(string url, WWWForm sendData, bool isSetNetworkLoading, Action<WWW> callback)
    {
		yield return StartCoroutine(Request(url, sendData, isSetNetworkLoading, true, callback));
    }
    /// <summary>
    /// Shared request path. Input stays blocked until success (if
    /// disableAfterScreenBlockAfterRequest is true) or until HandleNetworkError runs. When
    /// disableAfterScreenBlockAfterRequest is false, the caller must release the screen block
    /// itself.
    /// </summary>
    private IEnumerator Request(string url, WWWForm sendData, bool isSetNetworkLoading,
        bool disableAfterScreenBlockAfterRequest, Action<WWW> callback)
    {
        OnNetwork = true;
        //네트워크 요청 시 이벤트 완료 처리
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        // The screen block covers the UI while the request is in flight, so no further taps are
        // accepted.
        SceneController.Instance.screenBlock.enabled = true;

        if (isSetNetworkLoading)
        {
            SceneController.Instance.networkLoading.Play(true);
            // Gives the loading animation a moment to appear before the request starts.
            yield return new WaitForSeconds(0.2f);
        }

        WWW www = sendData != null ? new WWW(url, sendData) : new WWW(url);

        var startTime = Time.time;

        // Polls once per frame. Because Time.time is scaled, a timeScale of 0 would stop the
        // timeout from advancing.
        while (!www.isDone)
        {
            if (Time.time - startTime > CommonNetworkTimeout)
            {
                HandleNetworkError(NetworkExceptionType.Timeout, string.Empty, url, sendData, isSetNetworkLoading,
                    disableAfterScreenBlockAfterRequest, callback);
                yield break;
            }

            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            if (isSetNetworkLoading)
            {
                SceneController.Instance.networkLoading.Play(false);
            }

            // Leaving the block on lets a caller chain several requests without input slipping in
            // between.
            if (disableAfterScreenBlockAfterRequest)
            {
                SceneController.Instance.screenBlock.enabled = false;
            }
            OnNetwork = false;
            // Any success ends a run of failures, so the next failure starts counting from 1
            // again.
            RetryCount = 0;

            // output too long data....
            if (www.text.Length < 10000)
            {
                Debug.Log("[Return Result]\n" + www.text);
            }

            if (callback != null)
            {
                callback(www);
            }
        }
        else
        {
            HandleNetworkError(NetworkExceptionType.NetworkError, www.error, url, sendData, isSetNetworkLoading,
                disableAfterScreenBlockAfterRequest, callback);
        }
    }

    /// <summary>
    /// Downloads or reuses a cached asset bundle for the given version. The callback receives None
    /// with the WWW, or an error type with null.
    /// </summary>
    public IEnumerator LoadFromCacheOrDownload(string url, int version, bool isSetNetworkLoading, 
        bool disableAfterScreenBlockAfterRequest, Action<NetworkExceptionType, WWW> callback)
    {
        OnNetwork = true;
        //네트워크 요청 시 이벤트 완료 처리
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = true;

        if (isSetNetworkLoading)
        {
            SceneController.Instance.networkLoading.Play(true);
            yield return new WaitForSeconds(0.2f);
        }

        WWW www = WWW.LoadFromCacheOrDownload(url, version);
        
        // p holds the best progress seen so far, and time holds the seconds since it last rose.
        // For example, progress stuck at 0.4 for over 60 seconds aborts, while a ten-minute
        // download that keeps advancing does not.
        float p = 0;
        float time = 0;
        while (!www.isDone)
        {            
            yield return null;
            if (p < www.progress)
            {
                p = www.progress;
                time = 0;
            }
            else
            {
                time += Time.smoothDeltaTime;
                if (time > AssetDownloadTimeOut)
                {
                    www = null;
                    HandleLoadFromCacheOrDownloadError(NetworkExceptionType.NetworkError, www, isSetNetworkLoading,
                    disableAfterScreenBlockAfterRequest, callback);
                    yield break;
                }
            }
        }

        // www is already done at this point, so this yield finishes without waiting.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (isSetNetworkLoading)
            {
                SceneController.Instance.networkLoading.Play(false);
            }

            if (disableAfterScreenBlockAfterRequest)
            {
                SceneController.Instance.screenBlock.enabled = false;
            }
            OnNetwork = false;
            RetryCount = 0;
            if (callback != null)
            {
                callback(NetworkExceptionType.None, www);
            }
        }
        else
        {
            Debug.LogWarning(www.error);
            //재시도 할 필요가 없을것으로 판단하여 RetryCount 는 높이지 않는다
            HandleLoadFromCacheOrDownloadError(NetworkExceptionType.NetworkError, www, isSetNetworkLoading,
                disableAfterScreenBlockAfterRequest, callback);
        }
    }

	/// <summary>
	/// The whole archive is loaded into memory and then extracted under unZipPath. downFailedAction
	/// runs only for a download error. Exceptions during extraction propagate out of the coroutine.
	/// </summary>
	public IEnumerator DownloadAndUnZip(string downloadZipPath, string unZipPath, string password = null, Action downFailedAction = null)
	{
		WWW www = new WWW(downloadZipPath);
		yield return www;

        if (!string.IsNullOrEmpty(www.error))
		{
			if (downFailedAction != null)
			{
				downFailedAction();
			}
			
			yield break;
		}

		MemoryStream ms = new MemoryStream(www.bytes);
		
		ZipFile zf = null;
		try
		{
			// The password is applied only when one is given, before any entry is read.
			zf = new ZipFile(ms);
			
			if (!string.IsNullOrEmpty(password))
			{
				zf.Password = password;
			}
			
			foreach (ZipEntry zipEntry in zf)
			{
				if (!zipEntry.IsFile)
				{
					continue;
				}
				String entryFileName = zipEntry.Name;
				byte[] buffer = new byte[4096];
				
				Stream zipStream = zf.GetInputStream(zipEntry);
				
				// The entry's relative path is kept under unZipPath, with parent folders created
				// first. File.Create overwrites an existing file.
				string fullZipToPath = Path.Combine(unZipPath, entryFileName);
				string directoryName = Path.GetDirectoryName(fullZipToPath);
				if (directoryName.Length > 0)
				  Directory.CreateDirectory(directoryName);
				  
				using (FileStream streamWriter = File.Create(fullZipToPath))
				{	
					StreamUtils.Copy(zipStream, streamWriter, buffer);
				} 
			}
		}
		finally
		{
			// Setting IsStreamOwner makes Close also close the underlying MemoryStream.
			if (zf != null) 
			{
				zf.IsStreamOwner = true;
				zf.Close();			
			}
		}
	}

    /// <summary>
    /// Restart resets RetryCount and reloads the FakeIntro scene. Quit exits the application.
    /// </summary>
    public void OpenCommonNetworkErrorPopUp()
    {
        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("NetworkBadTitle"), LangaugeController.Instance.GetText("NetworkBadContent"),
									new ButtonInfo("Restart",
								ButtonType.PositiveButton, () =>
								{
									RetryCount = 0;
                                    PopUpLogic.Instance.ClosePopUp();
									SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
								}), new ButtonInfo("Quit",
								ButtonType.NegativeButton, () =>
								{
									Application.Quit();
								}));
    }

    #region InternalLogic    
    /// <summary>
    /// Releases the screen block whatever disableAfterScreenBlockAfterRequest says. It stops the
    /// intro's DownloadStart coroutine, passes null as the WWW, and then shows the common error
    /// popup.
    /// </summary>
    public void HandleLoadFromCacheOrDownloadError(NetworkExceptionType networkExceptionType, WWW www, bool isSetNetworkLoading, bool disableAfterScreenBlockAfterRequest, Action<NetworkExceptionType, WWW> callback)
    {
        if (isSetNetworkLoading)
        {
            SceneController.Instance.networkLoading.Play(false);
        }

        Debug.LogError(networkExceptionType.ToString());

        SceneController.Instance.screenBlock.enabled = false;
        OnNetwork = false;

        // Stopping by name affects only a DownloadStart coroutine that was started with the string
        // overload.
        IntroLogic.Instance.StopCoroutine("DownloadStart");

        if (callback != null)
        {
            callback(networkExceptionType, null);
        }

        OpenCommonNetworkErrorPopUp();
    }

    /// <summary>
    /// Resets the loading and input state, counts the failure, and then offers a retry, a restart
    /// or quitting.
    /// </summary>
    private void HandleNetworkError(NetworkExceptionType networkExceptionType, string error, string url, WWWForm sendData, bool isSetNetworkLoading, bool disableAfterScreenBlockAfterRequest, Action<WWW> callback)
    {
        if (isSetNetworkLoading)
        {
            SceneController.Instance.networkLoading.Play(false);
        }
        SceneController.Instance.screenBlock.enabled = false;
        OnNetwork = false;

        RetryCount++;

        Debug.LogError(networkExceptionType.ToString() + " : " + error + "\n[Return URL] " + url);

		// A server error code containing 500 skips retrying. Timeouts pass an empty error string,
		// so they never match here.
		if (error.Contains("500"))
		{
		    OpenCommonNetworkErrorPopUp();
		    return;
		}
		
        // With MaxRetryCount 3, the first two failures offer Retry in the Menu and Battle scenes.
        // The third failure (RetryCount 3) shows the restart/quit popup. In other scenes, any
        // failure goes straight to that popup.
        if (RetryCount < MaxRetryCount)
        {
            switch (SceneController.Instance.CurrentScene)
            {
                case Scene.Menu:
                case Scene.Battle:
                    NetworkReachability internetReach = Application.internetReachability;

				    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("NetworkBadTitle"), LangaugeController.Instance.GetText("NetworkBadContent"), new ButtonInfo("Retry",
							    ButtonType.PositiveButton, () =>
							    {
								    PopUpLogic.Instance.ClosePopUp();
								    RetryRequest(url, sendData, isSetNetworkLoading, disableAfterScreenBlockAfterRequest, callback);
							    }));
			        break;
                default:
                    OpenCommonNetworkErrorPopUp();
                    break;
            }
        }
        else
        {
            OpenCommonNetworkErrorPopUp();
        }
    }


    /// <summary>
    /// Rijndael with 256-bit key and block in CBC mode with PKCS7 padding, returned as Base64. The
    /// IV string must encode to exactly 32 bytes. A 44-byte plaintext, for example, pads to 64
    /// bytes and yields 88 Base64 characters.
    /// </summary>
    public static string EncryptRJ256(string plainText, string iv)
    {
        var encoding = new UTF8Encoding();
        byte[] key = encoding.GetBytes(key_1 + key_2);
        byte[] ivBytes = encoding.GetBytes(iv);

        byte[] encrypted;

        using (var cipher = new RijndaelManaged())
        {
            try
            {
                cipher.Padding = PaddingMode.PKCS7;
                cipher.Mode = CipherMode.CBC;
                cipher.KeySize = 256;
                cipher.BlockSize = 256;
                cipher.Key = key;
                cipher.IV = ivBytes;

                MemoryStream msEncrypt = new MemoryStream();

                // Create a CryptoStream using the MemoryStream and the encryptor.
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, cipher.CreateEncryptor(key, ivBytes), CryptoStreamMode.Write))
                {
                    // Create a StreamWriter using the CryptoStream.
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the StreamWriter.
                        swEncrypt.Write(plainText);
                    }
                    // Read only after the StreamWriter is disposed, which flushes the final padded
                    // block into the MemoryStream.
                    encrypted = msEncrypt.ToArray();
                }
            }
            finally
            {
                // Clear the RijndaelManaged object.
                cipher.Clear();
            }

        }

        // Return the encrypted bytes from the memory stream.
        return Convert.ToBase64String(encrypted);
    }

    /// <summary>
    /// Reverses EncryptRJ256 with the same key, but without removing padding. The decoded input
    /// must be a whole number of 32-byte blocks, or decryption throws.
    /// </summary>
    public static string DecryptRJ256(string input, string iv)
    {
        byte[] inputByteArray = Convert.FromBase64String(input);
        string outputString = string.Empty;

        var encoding = new UTF8Encoding();
        byte[] key = encoding.GetBytes(key_1 + key_2);
        byte[] ivBytes = encoding.GetBytes(iv);

        using (var cipher = new RijndaelManaged())
        {
            try
            {
                cipher.Padding = PaddingMode.None;
                cipher.Mode = CipherMode.CBC;
                cipher.KeySize = 256;
                cipher.BlockSize = 256;
                cipher.Key = key;
                cipher.IV = ivBytes;

                MemoryStream msDecrypt = new MemoryStream(inputByteArray);

                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, cipher.CreateDecryptor(key, ivBytes), CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Only the first line is returned, so any text after a newline is dropped.
                        // Empty input makes ReadLine return null.
                        outputString = srDecrypt.ReadLine();
                    }

                }

            }
            finally
            {
                // Clear the RijndaelManaged object.
                cipher.Clear();
            }
        }

        return outputString;
    }

    #endregion

    #region Properiy

    public int RetryCount
    {
        get { return _retryCount; }
        set { _retryCount = value; }
    }

    public int MaxRetryCount
    {
        get { return _maxRetryCount; }
        set { _maxRetryCount = value; }
    }

    public string michael
    {
        get { return _michael; }
        set { _michael = value; }
    }

    public string jack
    {
        get { return _jack; }
        set { _jack = value; }
    }

    public string GamerServerURL
    {
        get { return _gamerServerURL; }
        set { _gamerServerURL = value; }
    }

    /// <summary>
    /// A read-only alias of AssetBundleDownloadServersURL.
    /// </summary>
    public string RootAddress
    {
        get { return _assetBundleDownloadServersURL; }
    }

    public string AssetBundleDownloadServersURL
    {
        get { return _assetBundleDownloadServersURL; }
        set { _assetBundleDownloadServersURL = value; }
    }

    public string ServerInfoUrl
    {
        get { return _serverInfoUrl; }
        set { _serverInfoUrl = value; }
    }

    public string AssetBundleVersionInfo
    {
        get { return _assetBundleVersionInfo; }
        set { _assetBundleVersionInfo = value; }
    }

    public string GameDataVersionInfo
    {
        get { return _gameDataVersionInfo; }
        set { _gameDataVersionInfo = value; }
    }

    /// <summary>
    /// Each assignment also initializes the socket component with the new URL.
    /// </summary>
    public string ChatServerUrl
    {
        get { return _chatServerUrl; }
        set { _chatServerUrl = value;
            SocketIOComponent.Instance.Init(ChatServerUrl);
        }
    }

    public bool OnNetwork
    {
        get { return _onNetwork; }
        set { _onNetwork = value; }
    }
    #endregion
}
