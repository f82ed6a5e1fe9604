/*
 * Drives the intro loading screen from server discovery to a playable state, as a chain of
 * callbacks and coroutines that each start the next. Start calls CheckServerStatus, which fills
 * NetworkController's endpoint settings. CheckServerInfo then gates on server state and client
 * version before GetAssetBundleList fetches the bundle manifest and DownloadStart unpacks textures
 * and caches bundles. DownloadGameData checks the device id, and DownloadPlayerData (also reached
 * from Join) runs five server loads in sequence. Progress passes from callbacks and a worker
 * thread to the polling coroutines through shared fields, and a full-size banner's close callback
 * finally readies the intro character.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Facebook;
using WebSocketSharp;

/// <summary>
/// Scene component reached through a static Instance: Awake publishes it and OnDestroy clears it,
/// along with the DataController callback that points back here.
/// </summary>
public class IntroLogic : MonoBehaviour
{
	public static IntroLogic Instance = null;

	public UILabel status;
	public UILabel percentage;
	public UISprite progressGauge;
	public UILabel bundleVersion;
	public UISprite loadComplete;
	public IntroCharacter introCharacter;
	public GameObject cover;

	NetworkExceptionType networkException;

	/// <summary>
	/// Set in CheckServerStatus from whether the is_first_run preference key exists;
	/// GetAssetBundleList reads it to send the second first-run report.
	/// </summary>
	private bool _isFirstRun;
	public bool IsFirstRun
	{
		set { _isFirstRun = value; }
		get { return _isFirstRun; }
	}

	public string developDeviceId = null;
	public string[] loadingMessage;

	/// <summary>
	/// Completion fraction of the current game-data step, 0 to 1, written by callbacks and polled
	/// by DownloadGameData and DownloadPlayerData; each wait loop ends once it reaches 1.
	/// </summary>
	private float _progress;
	/// <summary>
	/// Shared with the background unzip thread, which writes both while the DlownloadZips coroutine
	/// reads them on the main thread, hence volatile.
	/// </summary>
	private volatile bool _isDownloadingTexture;
	private volatile float _downloadingTextureProgress;

	/// <summary>
	/// Cached on the first Join so the Java class handle is created once and reused.
	/// </summary>
	private static AndroidJavaClass unityPlayerClass;

	#region UnityMethod
	void Awake()
	{
		// -1 is Unity's SleepTimeout.NeverSleep, keeping the screen on during long downloads.
		Screen.sleepTimeout = -1;
		networkException = NetworkExceptionType.None;

		Instance = this;
	}
	void OnDestroy()
	{
		Instance = null;
		// The callback captures this component; clearing it stops DataController from writing
		// progress into a destroyed intro after a scene change.
		if (DataController.Instance != null)
			DataController.Instance.callAfterGettingResponse = null;
		StopAllCoroutines();
	}

	void Start()
	{
		bundleVersion.text = DataController.Instance.GetCurrentBundleVersion();
		SceneController.Instance.CurrentScene = Scene.FakeIntro;

		AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.introBGM, 0f, true, 1f);

		// Starts the network chain; every later step through to player data is triggered from this
		// request's response.
		CheckServerStatus();

		FB.Init(delegate ()
				{
					Debug.Log("CallFBInIt");
				}, null, null);

		// Routes taps on the shared screen blocker to the intro character's ClickSelf method.
		SceneController.Instance.screenBlock.GetComponent<UIButtonMessage>().target = introCharacter.gameObject;
		SceneController.Instance.screenBlock.GetComponent<UIButtonMessage>().functionName = "ClickSelf";
		SceneController.Instance.screenBlock.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
	}
	#endregion

	#region CheckServerStatus
	/// <summary>
	/// Chooses the endpoint list file by target server; any server other than Live or QA falls back
	/// to the dev/balance list.
	/// </summary>
	public void CheckServerStatus()
	{
		string url = string.Empty;
		switch (NetworkController.Instance.targetServer)
		{
			case ServerType.Live:
				url = "http://download.game.example/live/urls/urls.txt";
				break;

			case ServerType.QA:
				url = "http://download.game.example/qa/urls/urls.txt";
				break;

			default:
				url = "http://download.game.example/dev_balance/urls/urls.txt";
				break;
		}

		StartCoroutine(NetworkController.Instance.RequestTo(url, null, false,
			result =>
			{
				// Live takes every endpoint from the list file; the other servers hard-code the
				// download and server-info locations and read only some values from it.
				if (NetworkController.Instance.targetServer == ServerType.Live)
				{
					NetworkController.Instance.AssetBundleDownloadServersURL = result["assetsUrl"].ToString();
					NetworkController.Instance.ServerInfoUrl = result["serverInfo"].ToString();
					NetworkController.Instance.AssetBundleVersionInfo = result["patch_ver"].ToString();
					NetworkController.Instance.ChatServerUrl = result["charUrl"].ToString();
					NetworkController.Instance.GamerServerURL = result["serverUrl"].ToString();
					NetworkController.Instance.GameDataVersionInfo = result["patch_ver_data"].ToString();
				}
				else
				{
					switch (NetworkController.Instance.targetServer)
					{
						case ServerType.QA:
							NetworkController.Instance.AssetBundleDownloadServersURL = "http://download.game.example/qa/";
							NetworkController.Instance.ServerInfoUrl = "http://download.game.example/qa/server.info";
							NetworkController.Instance.GamerServerURL = result["serverUrl"].ToString();
							NetworkController.Instance.GameDataVersionInfo = result["patch_ver_data"].ToString();
							break;

						case ServerType.Balance:
							NetworkController.Instance.AssetBundleDownloadServersURL = "http://download.game.example/dev_balance/";
							NetworkController.Instance.ServerInfoUrl = "http://download.game.example/dev_balance/server.info";
							NetworkController.Instance.GamerServerURL = "http://203.0.113.140:50405/";
							NetworkController.Instance.GameDataVersionInfo = result["patch_ver_data"].ToString();
							break;

						case ServerType.Dev:
							NetworkController.Instance.AssetBundleDownloadServersURL = "http://download.game.example/dev_balance/";
							NetworkController.Instance.ServerInfoUrl = "http://download.game.example/dev_balance/server.info";
							NetworkController.Instance.GamerServerURL = "http://203.0.113.155:50405/";
							// Dev reads a separate data-version key from the same list file.
							NetworkController.Instance.GameDataVersionInfo = result["patch_ver_data_dev"].ToString();
							break;
					}
					NetworkController.Instance.AssetBundleVersionInfo = result["patch_ver"].ToString();
					NetworkController.Instance.ChatServerUrl = result["charUrl"].ToString();
				}

				IsFirstRun = !S2PlayerPrefs.HasKey("is_first_run");

				if(IsFirstRun)
				{
					DataController.Instance.SendFirstRunApp(1);
				}

				status.text = string.Empty;
				// Server info needs ServerInfoUrl, which is set just above, so this call must stay
				// inside the callback.
				CheckServerInfo();
			}
		));
	}

	public void OpenServerInfoPopUp(bool onServer, bool onMaintenance, string url)
	{
	}

	/// <summary>
	/// Decision table: with the server off, only Quit (plus a link when one is given) is offered;
	/// on but in maintenance, the player may continue; otherwise the version check runs.
	/// </summary>
	public void CheckServerInfo()
	{
		StartCoroutine(NetworkController.Instance.RequestTo(NetworkController.Instance.ServerInfoUrl, null, false,
			result =>
			{
				bool is_maintenance = result["maintenance"].ToBool();
				bool server_on = result["server_on"].ToBool();
				string message = result["message"].ToString();
				string url = result["link"].ToString();

				if (server_on)
				{
					if (!is_maintenance)
					{
						int and_min_ver = result["and_min_ver"].ToInt();
						int and_latest_ver = result["and_latest_ver"].ToInt();

						// Example: and_min_ver 10, and_latest_ver 12. Client 9 gets the forced
						// popup with only Confirm; client 11 gets the optional one and may skip;
						// client 12 or later goes straight to GetAssetBundleList.
						if (DataController.Instance.ClientVersion < and_min_ver)
						{
							url = result["and_url"].ToString();

							PopUpLogic.Instance.OpenPopUp(0, "NewVersionReleasedTitle", "NewVersionReleasedContents",
								new ButtonInfo("Confirm", ButtonType.PositiveButton,
							() =>
							{
								// The forced popup never closes itself, so Confirm either leaves
								// for the store link or quits.
								if (!string.IsNullOrEmpty(url))
									Application.OpenURL(url);
								else
									Application.Quit();
							}
						));
						}
						else if (DataController.Instance.ClientVersion < and_latest_ver)
						{
							url = result["and_url"].ToString();

							PopUpLogic.Instance.OpenPopUp(0, "NewVersionReleasedTitle", "NewVersionReleasedContents",
								new ButtonInfo("DontUpdateAndPlay", ButtonType.NeutralButton,
							() =>
							{
								PopUpLogic.Instance.ClosePopUp();
								StartCoroutine("GetAssetBundleList");
							}
						),
								new ButtonInfo("Confirm", ButtonType.PositiveButton,
							() =>
							{
								if (!string.IsNullOrEmpty(url))
									Application.OpenURL(url);
								else
									Application.Quit();
							}
						));
						}
						else
						{
							StartCoroutine("GetAssetBundleList");
						}
					}
					else
					{
						// During maintenance with the server still on, Confirm closes the popup
						// and continues loading anyway.
						if (string.IsNullOrEmpty(url))
						{
							PopUpLogic.Instance.OpenPopUp(0, "UnderMaintenance", message,
								new ButtonInfo("Confirm", ButtonType.NegativeButton,
								() =>
								{
									PopUpLogic.Instance.ClosePopUp();
									StartCoroutine("GetAssetBundleList");
								}
							));
						}
						else
						{
							PopUpLogic.Instance.OpenPopUp(0, "UnderMaintenance", message,
								new ButtonInfo("MoveToCafe", ButtonType.PositiveButton,
								() =>
								{
									Application.OpenURL(url);
								}
							),
								new ButtonInfo("Confirm", ButtonType.NeutralButton,
								() =>
								{
									PopUpLogic.Instance.ClosePopUp();
									StartCoroutine("GetAssetBundleList");
								}
							));
						}
					}
				}
				else
				{
					// Server off: no button here continues loading.
					if (string.IsNullOrEmpty(url))
					{
						PopUpLogic.Instance.OpenPopUp(0, "UnderMaintenance", message,
						new ButtonInfo("Quit", ButtonType.NegativeButton,
							() =>
							{
								Application.Quit();
							}
						));
					}
					else
					{
						PopUpLogic.Instance.OpenPopUp(0, "UnderMaintenance", message,
					new ButtonInfo("MoveToCafe", ButtonType.PositiveButton,
						() =>
						{
							Application.OpenURL(url);
						}
					),
					new ButtonInfo("Quit", ButtonType.NeutralButton,
						() =>
						{
							Application.Quit();
						}
					));
					}
				}
			}
		));
	}
	#endregion

	#region Asset Bundle Donwload

	/// <summary>
	/// Downloads the texture zip named in data, hands extraction to a worker thread, and polls the
	/// shared progress fields each frame until the thread clears _isDownloadingTexture.
	/// </summary>
	IEnumerator DlownloadZips(JsonData data)
	{
		status.text = "";
		percentage.text = "";
		progressGauge.fillAmount = 0;

		_isDownloadingTexture = true;
		_downloadingTextureProgress = 0f;

		// Extraction always goes into the BaseType folder under TexturePath.
		ResourceController.TextureType textureType = ResourceController.TextureType.BaseType;

		NetworkController.Instance.GetTexture(
			data["assetsHUrl"].ToString() + data["asset_file_name"] + ".zip",
			(bytes) =>
			{
				status.text = loadingMessage[0];
				// Unzipping runs off the main thread so frames keep rendering; SaveFile and
				// UnzipFromStream therefore must not touch Unity objects.
				Thread saveThread = new Thread(() => SaveFile(bytes, textureType.ToString()));
				saveThread.Start();
			}
		);

		while (_isDownloadingTexture)
		{
			yield return null;

			// Format example: 0.345 shows as 34.5%, 1 as 100%.
			percentage.text = _downloadingTextureProgress.ToString("##0.#%");
			progressGauge.fillAmount = _downloadingTextureProgress;
		}
	}

	/// <summary>
	/// Runs on the worker thread. Because the catch swallows extraction errors,
	/// _isDownloadingTexture is cleared even when unzipping throws, so the polling coroutine exits.
	/// </summary>
	void SaveFile(byte[] bytes, string folder)
	{
		try
		{
			Stream s = new MemoryStream(bytes);
			UnzipFromStream(
				s,
				Path.Combine(ResourceController.TexturePath, folder),
				bytes.Length
			);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}

		_isDownloadingTexture = false;
	}

	/// <summary>
	/// Reads entries in order and writes each file under outFolder, creating directories as needed;
	/// length is the whole archive size, used only for progress.
	/// </summary>
	public void UnzipFromStream(Stream zipStream, string outFolder, long length)
	{
		ZipInputStream zipInputStream = new ZipInputStream(zipStream);

		ZipEntry zipEntry = zipInputStream.GetNextEntry();

		string PPP = ResourceController.PPP;
		while (zipEntry != null)
		{
			String entryFileName = zipEntry.Name;

			string fullZipToPath = Path.Combine(outFolder, entryFileName);
			string directoryName = Path.GetDirectoryName(fullZipToPath);
			// Resolves the entry path and requires it to start with outFolder plus a separator;
			// entries that resolve elsewhere, for example through .. segments, are neither created
			// nor written.
			bool isInside = Path.GetFullPath(fullZipToPath).StartsWith(Path.GetFullPath(outFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal);

			if (isInside && directoryName.Length > 0)
				Directory.CreateDirectory(directoryName);

			// CopyTo reads only the current entry's data, since ZipInputStream ends each read at
			// the entry boundary.
			if (isInside && zipEntry.IsFile)
				using (FileStream fileStream = File.Create(fullZipToPath))
					zipInputStream.CopyTo(fileStream);

			zipEntry = zipInputStream.GetNextEntry();

			// Progress is updated only between entries, so after the last entry it stays below 1;
			// the flag reset in SaveFile is what ends the wait.
			if (zipEntry == null)
				break;

			// Position over total bytes: 600000 read of a 2000000-byte archive gives 0.3.
			_downloadingTextureProgress = (float)zipInputStream.Position / length;
		}
	}

	/// <summary>
	/// Fetches one bundle through Unity's versioned cache, so a bundle already cached at that
	/// version is not downloaded again, then unloads it at once, keeping only the cache entry.
	/// </summary>
	IEnumerator DownloadAssetBundle(string url, int version, int currentCount, int step)
	{
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		float t = 0f;
		float p = 0f;
		// Stall limit: t counts seconds in which progress moves less than 0.001 and resets
		// whenever it moves, so a slow but moving download never times out.
		const float maxTime = 15f;

		while (!www.isDone && t < maxTime)
		{
			yield return null;

			// The gauge counts bundles done, not bytes: bundle 45 of 130 shows 34.6%.
			percentage.text = ((float)currentCount / step).ToString("##0.#%");
			progressGauge.fillAmount = (float)currentCount / step;
			// Dots cycle every three bundles (counts 0-2 one dot, 3-5 two, 6-8 three), and the
			// counter is in groups of 20: 45 of 130 reads (2/6).
			status.text = loadingMessage[0] +
				(currentCount % 9 / 3 == 0 ? ". " : currentCount % 9 / 3 == 1 ? ".. " : "... ")
					+ "(" + Mathf.FloorToInt(currentCount / 20f) + "/" + Mathf.FloorToInt(step / 20f) + ")";

			if (Math.Abs(p - www.progress) < 0.001f)
			{
				t += Time.smoothDeltaTime;
			}
			else
			{
				p = www.progress;
				t = 0f;
			}
		}

		// A stall of maxTime or a reported error opens the retry popup; Restart reloads the intro
		// scene and Quit exits.
		if (t >= maxTime || !string.IsNullOrEmpty(www.error))
		{
			bool isWaiting = true;

			Debug.LogWarning(www.error + ":" + www.url);
			PopUpLogic.Instance.OpenPopUp(0, "Confirm", LangaugeController.Instance.GetText("NetworkBadContent1"),
				new ButtonInfo("Restart", ButtonType.PositiveButton,
					() =>
					{
						((SceneController)SceneController.Instance).SendMessage("LoadScene", Scene.FakeIntro);
					}
				),
				new ButtonInfo("Quit", ButtonType.NegativeButton,
					() =>
					{
						Application.Quit();
					}
				)
			);
			while (isWaiting)
				yield return null;

			yield return StartCoroutine(DownloadAssetBundle(url, version, currentCount, step));
		}
		else
		{
			// Unload(false) drops the loaded bundle but keeps objects already created from it; the
			// download exists only to fill the cache.
			www.assetBundle.Unload(false);
		}
	}

	/// <summary>
	/// Records file number to version for one category, plus its URL prefix, counting each file
	/// toward AssetBundleTotalCount. Dictionary Add throws on a repeated key, which is why
	/// DownloadStart clears these collections first.
	/// </summary>
	void CheckAssetBundleVersion(ResourceMainCategory category, JsonData assetBundleList)
	{
		ResourceController.Instance.AssetBundlesVersions.Add(category, new Dictionary<int, int>());
		JsonData files = assetBundleList[0]["files"];

		// The prefix is base URL, then patch/, then download_path and the name prefix; file names
		// are appended per bundle later.
		string downloadUrlPath = string.Format("{0}patch/{1}{2}", NetworkController.Instance.AssetBundleDownloadServersURL, assetBundleList[0]["download_path"], assetBundleList[0]["asset_bundle_name_prefix"]);
		ResourceController.Instance.AssetBundleUrlPath.Add(category, downloadUrlPath);

		for (int i = 0; i < files.Count; i++)
		{
			ResourceController.Instance.AssetBundlesVersions[category].Add(files[i]["file_name"].ToInt(), files[i]["file_version"].ToInt());
			++ResourceController.Instance.AssetBundleTotalCount;
		}
	}

	/// <summary>
	/// Same as CheckAssetBundleVersion, but effect bundles are keyed by file-name string in their
	/// own dictionary.
	/// </summary>
	void CheckEffectBundleVersion(JsonData assetBundleList)
	{
		JsonData files = assetBundleList[0]["files"];

		string downloadUrlPath = string.Format("{0}patch/{1}{2}", NetworkController.Instance.AssetBundleDownloadServersURL, assetBundleList[0]["download_path"], assetBundleList[0]["asset_bundle_name_prefix"]);
		ResourceController.Instance.AssetBundleUrlPath.Add(ResourceMainCategory.Effect, downloadUrlPath);

		for (int i = 0; i < files.Count; i++)
		{
			ResourceController.Instance.EffectBundleVersions.Add(files[i]["file_name"].ToString(), files[i]["file_version"].ToInt());
			++ResourceController.Instance.AssetBundleTotalCount;
		}
	}

	/// <summary>
	/// Requests the bundle manifest and starts DownloadStart from its callback; the yield waits
	/// only for the request, not for the downloads.
	/// </summary>
	public IEnumerator GetAssetBundleList()
	{
		string url = NetworkController.Instance.AssetBundleVersionInfo;

		Debug.Log("GetAssetBundleList : " + NetworkController.Instance.AssetBundleVersionInfo);
		int step = 0;

		PlugInManager.Instance.DownLoadBannerImg();

		if (IsFirstRun)
		{
			DataController.Instance.SendFirstRunApp(2);
		}

		status.text = loadingMessage[0];

		Debug.Log("url : " + url);


		yield return StartCoroutine(NetworkController.Instance.RequestTo(url, null, false,

			(JsonData result) =>
			{
				StartCoroutine("DownloadStart", result);
			}
		));

	}

	/// <summary>
	/// Resets all bundle bookkeeping, then runs the phases strictly in order: manifest parsing,
	/// texture zip, dialog bundles, effect bundles, and finally DownloadGameData.
	/// </summary>
	IEnumerator DownloadStart(JsonData assetBundleList)
	{
		ResourceController.Instance.AssetBundleUrlPath.Clear();
		ResourceController.Instance.AssetBundlesVersions.Clear();
		ResourceController.Instance.EffectBundleVersions.Clear();
		ResourceController.Instance.AssetBundleTotalCount = 0;

		CheckAssetBundleVersion(ResourceMainCategory.XmlDialog, assetBundleList[ResourceMainCategory.XmlDialog.ToString()]);
		CheckEffectBundleVersion(assetBundleList[ResourceMainCategory.Effect.ToString()]);

		yield return StartCoroutine(DlownloadZips(assetBundleList["Texture"][0]));

		// The total spans both categories, so the gauge runs once from the first dialog bundle to
		// the last effect bundle.
		int step = ResourceController.Instance.AssetBundleTotalCount;
		int currentCount = 0;

		foreach (KeyValuePair<int, int> file in ResourceController.Instance.AssetBundlesVersions[ResourceMainCategory.XmlDialog])
		{
			// currentCount is pre-incremented, so the first bundle reports 1 of step. File numbers
			// are padded to three digits: 7 becomes 007.unity3d.
			yield return StartCoroutine(DownloadAssetBundle(string.Format("{0}{1}.unity3d", ResourceController.Instance.AssetBundleUrlPath[ResourceMainCategory.XmlDialog], file.Key.ToString("000")), file.Value, ++currentCount, step));
		}

		foreach (KeyValuePair<string, int> file in ResourceController.Instance.EffectBundleVersions)
		{
			yield return StartCoroutine(DownloadAssetBundle(string.Format("{0}{1}.unity3d", ResourceController.Instance.AssetBundleUrlPath[ResourceMainCategory.Effect], file.Key), file.Value, ++currentCount, step));
		}

		StartCoroutine("DownloadGameData");
	}

	#endregion

	#region GetGameData
	/// <summary>
	/// Clears per-session dialog, quest and battle state, waits for the game-data version fetch
	/// through the progress callback, then asks the server whether this device already has an
	/// account.
	/// </summary>
	public IEnumerator DownloadGameData()
	{
		DataController.Instance.NextDialogIds.Clear();
		DataController.Instance.JustClearQuestIds.Clear();
		DataController.Instance.JustOpenQuestIds.Clear();
		DataController.Instance.RecentBattleInfo = null;
		DataController.Instance.HelperInfo = null;

		status.text = loadingMessage[1];

		_progress = 0f;

		// This callback is how DataController reports step progress. It stays installed, and the
		// first three waits in DownloadPlayerData have no other writer of _progress here, so they
		// depend on it.
		DataController.Instance.callAfterGettingResponse = (progress) =>
		{
			_progress = progress;
		};

		DataController.Instance.GetGameDataVersion();

		int count = 0;

		// Polls every 0.1 s; the dots cycle one to three per tick.
		while (_progress < 1f)
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = _progress.ToString("##0.#%");
			progressGauge.fillAmount = _progress;
			status.text = loadingMessage[1] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ");
			count++;
		}

		string url = "Server.php";
		WWWForm sendData = new WWWForm();
		sendData.AddField("proc", 2);

		Debug.Log("devieid : " + SystemInfo.deviceUniqueIdentifier);
		sendData.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
		Debug.Log("Process.DEVICE_ID_CHECK.ToInt callllllll");

		StartCoroutine(NetworkController.Instance.RequestToGameServer(url, sendData, false, (result) =>
		{
			Debug.Log("Process.DEVICE_ID_CHECK.ToInt : " + result["error_code"].ToString());
			// Result 0 means the device is known, so that user's data is loaded; 1 hides the
			// loading panel and opens popup 52.
			switch (result["contents"]["result_code"].ToInt())
			{
				case 0:
					string userId = result["contents"]["user_id"].ToString();

					Debug.Log("userid : " + userId);
					StartCoroutine("DownloadPlayerData", userId);
					break;

				case 1:
					((Component)status.transform.parent).gameObject.SetActive(false);
					PopUpLogic.Instance.OpenPopUp(52);
					break;
			}
		}));
	}

	/// <summary>
	/// Five sequential server loads. Before each, _progress is reset to 0 so the previous step's 1
	/// cannot end the next wait, and do-while makes each step wait at least one 0.1 s tick. The
	/// gauge jumps to fixed values per step instead of following _progress.
	/// </summary>
	public IEnumerator DownloadPlayerData(string userId)
	{
		_progress = 0f;

		status.text = loadingMessage[2];
		int count = 0;

		Debug.Log("!========================! userId : " + userId);

		DataController.Instance.Login(userId);

		do
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = _progress.ToString("##0.#%");
			progressGauge.fillAmount = 0f;
			status.text = loadingMessage[2] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ") + "(0/5)";
			count++;
		}
		while (_progress < 1f);

		_progress = 0f;

		DataController.Instance.DownloadMonsterBox();

		do
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = (0.2f).ToString("##0.#%");
			progressGauge.fillAmount = 0.2f;
			status.text = loadingMessage[2] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ") + "(1/5)";
			count++;
		}
		while (_progress < 1f);

		_progress = 0f;

		DataController.Instance.DownloadPlayerData();


		do
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = (0.4f).ToString("##0.#%");
			progressGauge.fillAmount = 0.4f;
			status.text = loadingMessage[2] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ") + "(2/5)";
			count++;
		}
		while (_progress < 1f);

		_progress = 0f;

		// Shop and equipment loads complete through their own lambdas rather than the
		// DataController callback.
		ShopNetwork.GetShopItemList(
			() => _progress = 1f
		);

		do
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = (0.5f).ToString("##0.#%");
			progressGauge.fillAmount = 0.5f;
			status.text = loadingMessage[2] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ") + "(3/5)";
			count++;
		}
		while (_progress < 1f);

		_progress = 0f;

		DataController.Instance.GetEquipBox(
			() => _progress = 1f
		);

		do
		{
			yield return new WaitForSeconds(0.1f);

			percentage.text = (0.6f).ToString("##0.#%");
			progressGauge.fillAmount = 0.6f;
			status.text = loadingMessage[2] + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ") + "(3/5)";
			count++;
		}
		while (_progress < 1f);

		percentage.text = "100%";
		progressGauge.fillAmount = 1f;
		status.text = loadingMessage[2] + "...(5/5)" ;

		// A short pause keeps the full gauge visible before the banner appears.
		yield return new WaitForSeconds(0.2f);

		PlugInManager.Instance.StartCoroutine("SendConsumeItemData");

		// The banner's close callback, OnCloseBanner, is what finishes the intro.
		PlugInManager.Instance.ShowYDBannerFullSize(OnCloseBanner);
		
	}
	/// <summary>
	/// Clears the popup flag, waits a frame, then hides the loading panel, shows the complete
	/// marker and readies the intro character.
	/// </summary>
	IEnumerator NextCloseBanner()
	{
		PlugInManager.Instance.isShowPopUp = false;
		yield return null;
		Debug.Log("NextCloseBanner2");
		((Component)status.transform.parent).gameObject.SetActive(false);
		loadComplete.enabled = true;
		introCharacter.Ready();
	}
	/// <summary>
	/// A failed sign-in still readies the intro; the handler removes itself, so it runs once per
	/// subscription.
	/// </summary>
	void GoogleFaiError(string error)
	{
		Debug.Log("PlayGameServices.authenticationFailedEvent();");
		((Component)status.transform.parent).gameObject.SetActive(false);
		loadComplete.enabled = true;
		introCharacter.Ready();
		GPGManager.authenticationFailedEvent -= GoogleFaiError;
	}
	/// <summary>
	/// Only when signed in does it link the account on the server, ready the intro once that
	/// completes, and unsubscribe; otherwise it stays subscribed.
	/// </summary>
	void GoogleAuthSucceed(string param)
	{
		if (PlayGameServices.isSignedIn())
		{
			SocialNetwork.SendToServerAccountLogin(PlayGameServices.getLocalPlayerInfo().playerId, 2, string.Empty, () =>
			{
				((Component)status.transform.parent).gameObject.SetActive(false);
				loadComplete.enabled = true;
				introCharacter.Ready();
			});
			Debug.Log("GoogleAuthSucceed4");
			GPGManager.authenticationSucceededEvent -= GoogleAuthSucceed;
		}
	}

	public void OnCloseBanner(string result)
	{
		StartCoroutine(NextCloseBanner());
    }
    /// <summary>
    /// Gives the same end state as NextCloseBanner without touching the banner flag.
    /// </summary>
    public void ClickToAuthSignPopUp()
    {
        ((Component)status.transform.parent).gameObject.SetActive(false);
        loadComplete.enabled = true;
        introCharacter.Ready();
    }
    #endregion

    #region UI Method
    /// <summary>
    /// Tutorial routing by act stages: stage 0 not cleared plays the dialog, then tutorial battle
    /// 0; stage 0 cleared but stage 1 not goes to battle 1; both cleared loads the menu.
    /// </summary>
    public void MoveNext()
	{
		introCharacter.UnReady();

		if (DataController.Instance.GetActInfo(CommonValue.TutorialActId).Stages[0].StageStatus != Status.Clear)
		{
			cover.SetActive(true);
			CutInDialogController.Instance.StartDialog(DialogDataType.Xml, 1, 2,
				() => TutorialController.Instance.EnterTutorialBattle(0)
			);
		}
		else if (DataController.Instance.GetActInfo(CommonValue.TutorialActId).Stages[1].StageStatus != Status.Clear)
		{
			TutorialController.Instance.EnterTutorialBattle(1);
		}
		else
		{
			((SceneController)SceneController.Instance).StartCoroutine("LoadScene", Scene.Menu);
		}
	}

	/// <summary>
	/// Registers a new account under nickname, using device identifiers read from fields on the
	/// Android activity, then branches on the result code.
	/// </summary>
	public void Join(string nickname)
	{
		string url = "Server.php";
		string regiId = string.Empty;
		string gmtTime = string.Empty;
		string androidUUid = string.Empty;
		string adid = string.Empty;
		string deviceId = string.Empty;

		// Works only in an Android player, where the Java class and the activity fields exist.
		if (unityPlayerClass == null)
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		regiId = currentActivity.Get<string>("regiId");
		gmtTime = currentActivity.Get<string>("gmtTime");
		androidUUid = currentActivity.Get<string>("androidUUid");
		adid = currentActivity.Get<string>("adid");
		Debug.Log("regiId : " + regiId + " / gmtTime : " + gmtTime);

		deviceId = SystemInfo.deviceUniqueIdentifier;

		WWWForm sendData = new WWWForm();
		sendData.AddField("proc", 10);
		sendData.AddField("channel", 1);
		sendData.AddField("nickname", nickname);
		sendData.AddField("registration_id", regiId);
		sendData.AddField("GMT", gmtTime);
		sendData.AddField("adid", adid);
		sendData.AddField("uuid", androidUUid);
		sendData.AddField("deviceid", deviceId);

		StartCoroutine(NetworkController.Instance.RequestToGameServer(url, sendData, false, (result) =>
		{
			// Any non-zero error_code shows an error and reloads the intro scene.
			if (result["error_code"].ToString() != "0")
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton,
							() =>
							{
								PopUpLogic.Instance.ClosePopUp();
								((SceneController)SceneController.Instance).SendMessage("LoadScene", Scene.FakeIntro);
							}
						));
			}
			else
			{
				switch (result["contents"]["result_code"].ToInt())
				{
					case 0:
						// Result 0: if signed in to PlayGameServices, that player id is linked to
						// the new account id before player data loads; either way the loading
						// panel is shown again first.
						if (PlayGameServices.isSignedIn())
						{
							SocialNetwork.SendToServerAccountLogin(PlayGameServices.getLocalPlayerInfo().playerId, 2, result["contents"]["id"].ToString(), () =>
							{
								Debug.Log("DownloadPlayerData call");
								((Component)status.transform.parent).gameObject.SetActive(true);
								StartCoroutine("DownloadPlayerData", result["contents"]["id"].ToString());
							});
						}
						else
						{
							((Component)status.transform.parent).gameObject.SetActive(true);
							StartCoroutine("DownloadPlayerData", result["contents"]["id"].ToString());
						}
						break;

					case 1:
						// Codes 1 and 2 reject the nickname and reopen popup 9 after Confirm.
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleSameNickName"), LangaugeController.Instance.GetText("ContentSameNickName"),
						new ButtonInfo("Confirm", ButtonType.PositiveButton,
						() =>
						{
							PopUpLogic.Instance.OpenPopUp(9);
						}
					));
						break;

					case 2:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("nicknameerror"), LangaugeController.Instance.GetText("DontNickName"),
						new ButtonInfo("Confirm", ButtonType.PositiveButton,
						() =>
						{
							PopUpLogic.Instance.OpenPopUp(9);
						}
					));
						break;

					case 3:
						{
							// Code 3 blocks joining until one day after the returned time.
							// Example: with 2 h 30 min left, the hours message shows 2; with 45
							// min left, the minutes message shows 45. Both quit on Confirm.
							DateTime open = result["contents"]["message"].ToDateTime().AddDays(1);
							StringBuilder messageBuild = new StringBuilder();

							TimeSpan leftTIme = open - DataController.Instance.ServerNow;

							if (leftTIme.Hours > 0)
								PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), messageBuild.AppendFormat(LangaugeController.Instance.GetText("ACCOUNT_JOIN_3"), leftTIme.Hours).ToString(),
									new ButtonInfo("Confirm", ButtonType.PositiveButton,
										() =>
										{
											Application.Quit();
										}
									));
							else
								PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), messageBuild.AppendFormat(LangaugeController.Instance.GetText("ACCOUNT_JOIN_3_1"), leftTIme.Minutes).ToString(),
									new ButtonInfo("Confirm", ButtonType.PositiveButton,
										() =>
										{
											Application.Quit();
										}
									));
						}
						break;
				}
			}
		}));
	}
	#endregion
}
