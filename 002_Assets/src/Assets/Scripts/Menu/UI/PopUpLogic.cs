/*
 * Drives the game's modal pop-ups and the shop, coupon and mail requests that report their outcome
 * through them. OpenPopUp stores a title, content, up to four buttons and a one-shot close
 * callback, then SetMenu shows the pop-up. In the intro, menu and battle scenes, GetSubMenu loads
 * pop-up prefabs from Resources on first use and caches them; other scenes use the inherited
 * subMenus array. Each purchase or coupon method closes the current pop-up, sends a form to the
 * game server and branches on error_code and result_code. Those branches update local player data
 * and open a result or error pop-up.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LitJson;

using UnityEngine;

public class PopUpLogic : BaseMenuLogic
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no instance is alive. The request
	/// callbacks reach this object through it.
	/// </summary>
	public static PopUpLogic Instance;

	string _title;
	string _content;

	/// <summary>
	/// Settings for up to four action buttons and a close button. The pop-up UI reads them when
	/// SetUI runs, and OpenPopUp overwrites the action buttons on each call.
	/// </summary>
	ButtonInfo _firstButtonInfo;
	ButtonInfo _secondButtonInfo;
	ButtonInfo _thirdButtonInfo;
	ButtonInfo _fourthButtonInfo;
	ButtonInfo _closeButtonInfo;

	/// <summary>
	/// Holds a negative button that calls ClosePopUp. It is the fallback for FirstButtonInfo and
	/// the second button in several "not enough currency" pop-ups.
	/// </summary>
	ButtonInfo _defaultButtonInfo;

	/// <summary>
	/// Index of the visible pop-up, as an int form of PopUpMenu, or -1 when none is open.
	/// ClosePopUp and OpenPopUp both test it.
	/// </summary>
	public int _currentPopUp;

	/// <summary>
	/// Cache of pop-up instances loaded by GetSubMenu, keyed by pop-up kind. An entry is added only
	/// after its prefab loads and is instantiated.
	/// </summary>
	Dictionary<PopUpMenu, BasePopUpUI> _popUps;

	/// <summary>
	/// Parent object under which lazily loaded pop-up prefabs are instantiated.
	/// </summary>
	public GameObject popUpRoot;

	/// <summary>
	/// One-shot action run after the current pop-up closes. ClosePopUp clears it before invoking
	/// it.
	/// </summary>
	Action _callAfterClosePopUp;


	public Action CallAfterClosePopUp
	{
		get
		{
			return _callAfterClosePopUp;
		}
		set
		{
			_callAfterClosePopUp = value;
		}
	}

	public Dictionary<PopUpMenu, BasePopUpUI> PopUps
	{
		get
		{
			return _popUps;
		}
		set
		{
			_popUps = value;
		}
	}

	/// <summary>
	/// Records the index before showing the pop-up, so a callback fired during SetUI already sees
	/// it as current. The four listed scenes resolve the pop-up through GetSubMenu, while other
	/// scenes index subMenus directly.
	/// </summary>
	public override void SetMenu(int subMenu)
	{
		_currentPopUp = subMenu;

        switch (SceneController.Instance.CurrentScene)
        {
            case Scene.FakeIntro:
            case Scene.Intro:
            case Scene.Menu:
            case Scene.Battle:
                GetSubMenu(SceneController.Instance.CurrentScene, (PopUpMenu)subMenu).SetUI();
                break;

            default:
                subMenus[subMenu].SetUI();
                break;
        }
	}

	/// <summary>
	/// Hides the pop-up through the same scene-based lookup as SetMenu, then marks no pop-up as
	/// current.
	/// </summary>
	public override void OutMenu(int subMenu)
	{
        switch (SceneController.Instance.CurrentScene)
        {
            case Scene.FakeIntro:
            case Scene.Intro:
            case Scene.Menu:
            case Scene.Battle:
                GetSubMenu(SceneController.Instance.CurrentScene, (PopUpMenu)subMenu).OutUI();
                break;

            default:
                subMenus[subMenu].OutUI();
                break;
        }

		_currentPopUp = -1;
	}

	/// <summary>
	/// Does nothing when no pop-up is open, so repeated calls have no effect. The callback is
	/// copied to a local and the field is cleared before the call. A callback that opens a new
	/// pop-up with its own callback therefore keeps that new callback, and the old one cannot run
	/// twice.
	/// </summary>
	public void ClosePopUp()
	{
		if (CurrentPopUpIndex < 0)
		{
			return;
		}

		OutMenu(_currentPopUp);

		if (CallAfterClosePopUp != null)
		{
			Action tempAction = CallAfterClosePopUp;

			CallAfterClosePopUp = null;

			tempAction();
		}
	}

	/// <summary>
	/// Central overload that the other OpenPopUp overloads call. A pop-up already on screen is
	/// dismissed first, and its pending close callback runs inside ClosePopUp before the new
	/// callback is stored. The fields are assigned before SetMenu, so SetUI sees the new title,
	/// content and buttons. A null first button becomes the default close button through its
	/// setter, while null second to fourth buttons stay null.
	/// </summary>
	public void OpenPopUp(
		int sub,
		string title,
		string content,
		ButtonInfo onClickFirstButton = null,
		ButtonInfo onClickSecondButton = null,
		ButtonInfo onClickThirdButton = null,
		ButtonInfo onClickFourthButton = null,
		Action callBack = null
		)
	{
		if (_currentPopUp != -1)
		{
            switch (SceneController.Instance.CurrentScene)
            {
                case Scene.FakeIntro:
                case Scene.Intro:
                case Scene.Menu:
                case Scene.Battle:
                    // Turns off isSoundOn on the pop-up that is about to be replaced, then
                    // ClosePopUp hides it.
                    GetSubMenu(SceneController.Instance.CurrentScene, (PopUpMenu)_currentPopUp).isSoundOn = false;
                    break;

                default:
                    subMenus[_currentPopUp].OutUI();
                    break;
            }

			ClosePopUp();
		}

		Title = title;
		Content = content;
		FirstButtonInfo = onClickFirstButton;
		SecondButtonInfo = onClickSecondButton;
        ThirdButtonInfo = onClickThirdButton;
        FourthButtonInfo = onClickFourthButton;
		CallAfterClosePopUp = callBack;

		SetMenu(sub);
	}

	/// <summary>
	/// Resolves the pop-up for the scene that is active right now.
	/// </summary>
	public BaseMenuUI GetSubMenu(PopUpMenu targetPopUp)
	{
		return GetSubMenu(SceneController.Instance.CurrentScene, targetPopUp);
	}

	/// <summary>
	/// Loads and caches on the first request. For example, in Scene.Menu, PopUpMenu.NormalMessage
	/// loads "Prefab/Menu/PopUp/NormalMessagePopUp". A scene not in the switch leaves the path
	/// empty, so the name is looked up at the Resources root. If the prefab is missing, null is
	/// returned and nothing is cached, so a later call tries the load again.
	/// </summary>
	public BaseMenuUI GetSubMenu(Scene currentScene, PopUpMenu targetPopUp)
	{
		if (!PopUps.ContainsKey(targetPopUp))
		{
            Debug.LogWarning(targetPopUp.ToString());

            string path = string.Empty;
            
            switch (currentScene)
            {
                case Scene.FakeIntro:
                case Scene.Intro:
                    path = "Prefab/Intro/PopUp/";
                    break;

                case Scene.Menu:
                    path = "Prefab/Menu/PopUp/";
                    break;

                case Scene.Battle:
                    path = "Prefab/Battle/PopUp/";
                    break;
            }

            GameObject popUpObject = Resources.Load(path + targetPopUp.ToString() + "PopUp") as GameObject;

            if (popUpObject == null)
            {
                return null;
            }

			// NGUITools.AddChild instantiates the prefab under popUpRoot. The BasePopUpUI
			// component of that copy is what gets cached.
			PopUps.Add(targetPopUp, NGUITools.AddChild(popUpRoot, popUpObject).GetComponent<BasePopUpUI>());
		}

		return PopUps[targetPopUp];
	}

	/// <summary>
	/// _defaultButtonInfo must be built before FirstButtonInfo is assigned, because the
	/// FirstButtonInfo setter falls back to it on null. The label comes from the language
	/// controller when it exists; otherwise a fixed literal label is used.
	/// </summary>
	void Awake()
	{
		Instance = this;

		_currentPopUp = -1;

		PopUps = new Dictionary<PopUpMenu, BasePopUpUI>();

		if (LangaugeController.Instance != null)
		{
			_defaultButtonInfo = new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, ClosePopUp);
		}
		else
		{
			_defaultButtonInfo = new ButtonInfo("닫기", ButtonType.NegativeButton, ClosePopUp);
		}

		FirstButtonInfo = _defaultButtonInfo;
		SecondButtonInfo = _defaultButtonInfo;
		ThirdButtonInfo = _defaultButtonInfo;
		FourthButtonInfo = _defaultButtonInfo;
		CloseButtonInfo = _defaultButtonInfo;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Opens a pop-up with empty title and content, the default first button and no close callback.
	/// </summary>
	public void OpenPopUp(
		int sub
		)
	{
		OpenPopUp(sub, string.Empty, string.Empty, null, null, null, null, null);
	}

	public void OpenPopUp(
		int sub,
		string title
		)
	{
		OpenPopUp(sub, title, string.Empty, null, null, null, null, null);
	}

	/// <summary>
	/// Uses the given button as the first button with empty title and content.
	/// </summary>
	public void OpenPopUp(
		int sub,
		ButtonInfo onClickButton
		)
	{
		OpenPopUp(sub, string.Empty, string.Empty, onClickButton, null, null, null, null);
	}

	/// <summary>
	/// Enum overloads cast the pop-up kind to its int value and forward it unchanged.
	/// </summary>
	public void OpenPopUp(
		PopUpMenu sub,
		string title = "",
		string content = "",
		ButtonInfo onClickFirstButton = null,
		ButtonInfo onClickSecondButton = null,
		ButtonInfo onClickThirdButton = null,
		ButtonInfo onClickFourthButton = null,
		Action callBack = null
		)
	{
		OpenPopUp((int)sub, title, content, onClickFirstButton, onClickSecondButton, onClickThirdButton, onClickFourthButton, callBack);
	}

	public void OpenPopUp(
		PopUpMenu sub,
		ButtonInfo onClickButton
		)
	{
		OpenPopUp((int)sub, onClickButton);
	}

	/// <summary>
	/// Takes the oldest entry of JustOpenedContents and removes it from the list, then opens pop-up
	/// 41 with the category's numeric value as its title text. First() throws
	/// InvalidOperationException when the list is empty.
	/// </summary>
	public void PlayContentsOpenAnimation()
	{
		ContentsCategory targetCategory = DataController.Instance.Player.JustOpenedContents.First();

		DataController.Instance.Player.JustOpenedContents.RemoveAt(0);

		OpenPopUp(41, ((int)targetCategory).ToString());
	}

	/// <summary>
	/// Asks the server for recent mail after a coupon is redeemed. The "gohmail" payload replaces
	/// the local mail data, and the mails are rebuilt into a dictionary ordered newest first by
	/// ArrivalDate.
	/// </summary>
	public void GetCouponRewardMail()
	{
		WWWForm request = new WWWForm();
		request.AddField("recent_mail", 1);

		NetworkController.Instance.RequestToGameServer(Process.MAIL_GET, request, true, (result) =>
		{
            DataController.Instance.Player.SetMail(result["contents"]["gohmail"]);

			DataController.Instance.Player.Mails = DataController.Instance.Player.Mails.OrderByDescending(l => l.Value.ArrivalDate).ToDictionary(l => l.Key, l => l.Value);

			OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("CouponRewardSuccess"), LangaugeController.Instance.GetText("CouponCheckMail"));

			if (SceneController.Instance.CurrentScene == Scene.Menu)
			{
				// In the menu scene, the home badge is on when any daily quest is cleared with a
				// reward still due, or any mail is unread. If the home main menu (index 0) is
				// showing, its first sub-menu is refreshed.
				MenuLogic.Instance.homeMenuBadge.SetBadge(DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0 || DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0);

				if (SceneController.Instance.CurrentScene == Scene.Menu && MenuLogic.Instance.CurrentMain == 0)
				{
					HomeMenuLogic.Instance.subMenus[0].UpdateUI();
				}
			}
		});
	}

	/// <summary>
	/// Sends the code to the coupon endpoint. result_code 0 fetches the reward mail. Codes 1 to 4
	/// each show a specific coupon error. Any other code, or a nonzero error_code, shows a generic
	/// error whose Confirm button closes the pop-up and sends a LoadScene message for FakeIntro.
	/// </summary>
	public void ValidateCoupon(string couponId)
	{
		WWWForm couponControl = new WWWForm();
		couponControl.AddField("coupon_code", couponId);

		NetworkController.Instance.RequestToGameServer(Process.COUPON, couponControl, true, (result) =>
		{
			if(result["error_code"].ToString() == "0")
			{
				switch(int.Parse(result["contents"]["result_code"].ToString()))
				{
					case 0:
						GetCouponRewardMail();
						break;

					case 1:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleCouponError"), LangaugeController.Instance.GetText("Expiredcoupon"));
						break;

					case 2:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleCouponError"), LangaugeController.Instance.GetText("Alreadyusedcoupon"));
						break;

					case 3:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleCouponError"), LangaugeController.Instance.GetText("SameGroupCouponCode"));
						break;

					case 4:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleCouponError"), LangaugeController.Instance.GetText("Invalidcounponid"));
						break;

					default:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
							{
								Instance.ClosePopUp();

								SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
							}));
						break;
				}
			}
			else
			{
				Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
					{
						Instance.ClosePopUp();

						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
			}
		});
	}


	/// <summary>
	/// The current pop-up is closed first, so the result pop-up opened later does not replace it
	/// and fire its callback. A Residual_day other than -1 means a monthly package is still
	/// running, so the purchase stops locally. The remaining days are formatted into the localized
	/// message.
	/// </summary>
	public void OnClickMonthlySoulStoneButton(ProductInfo productInfo)
	{
		ClosePopUp();

		if (DataController.Instance.Player.Residual_day != -1)
		{
			string productAleradyDay = string.Format(LangaugeController.Instance.GetText("ContentBadBuyAleradyDay"), DataController.Instance.Player.Residual_day);

			OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), productAleradyDay);

			return;
		}

        WWWForm monthlySoulStoneControl = new WWWForm();
        monthlySoulStoneControl.AddField("product_code", productInfo.ProductCode);
		monthlySoulStoneControl.AddField("test", 1);

		NetworkController.Instance.RequestToGameServer(Process.SHOP_SOUL_STONE_MONTHLY, monthlySoulStoneControl, true, (result) =>
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (int.Parse(result["contents"]["result_code"].ToString()))
				{
					case 0:
						DataController.Instance.GetLatestMail(true, false);

						// The product and gift flag are handed to the PayComplete pop-up before it
						// is opened on the line below.
						Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>().BackUp(productInfo, (result["contents"]["is_gift"].ToInt() == 1), Process.SHOP_SOUL_STONE_MONTHLY);
						DataController.Instance.Player.VipInfo.ResetPackageVipData(result["contents"]["vip_info"]);

						// Sets the local count of remaining days to 29 after a successful
						// purchase. The server's first-day bonus is added to the soul stone
						// balance.
						DataController.Instance.Player.Residual_day = 29;

						DataController.Instance.Player.SoulStone += result["contents"]["mon_fday_bonus"].ToInt();

						Instance.OpenPopUp((int)PopUpMenu.PayComplete);
						break;

					case 1:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadProductCode"));
						break;

					case 2:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadBuyAlerady"));
						break;

					case 3:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBuyFail"));
						break;

					default:
						Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
						    new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
						    {
						        Instance.ClosePopUp();
						        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
						    }));
						break;
				}
			}
			else
			{
				Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
					{
						Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
			}
		});
	}

    /// <summary>
    /// Closes the current pop-up and passes the product id to the platform purchase plugin. No
    /// game-server request is made here.
    /// </summary>
    public void OnClickSoulStoneButton(string productId)
    {
        Debug.Log("OnClickSoulStoneButton");

        ClosePopUp();

        Debug.Log("productId : " + productId);
        PlugInManager.Instance.PurchaseItem(productId);
    }

	/// <summary>
	/// Chooses the server endpoint from the store type, using the package endpoint for package
	/// products and the soul stone endpoint for all other types. Result codes 1 and 2 show specific
	/// purchase errors. Any other code, 3 included, and any nonzero error_code show the generic
	/// error that returns to FakeIntro.
	/// </summary>
	public void OnClickSoulStoneButton(ProductInfo productInfo)
	{
		Process targetProcess;

        ClosePopUp();

		WWWForm soulStoneControl = new WWWForm();

		switch (productInfo.StoreType)
		{
			case StoreType.SoulShop:
				targetProcess = Process.SHOP_SOUL_STONE;
				break;

			case StoreType.PakageShop:
                targetProcess = Process.SHOP_PACKAGE;
				break;

			default:
				targetProcess = Process.SHOP_SOUL_STONE;
				break;
		}

        soulStoneControl.AddField("product_code", productInfo.ProductCode);
        soulStoneControl.AddField("test", 1);

        Debug.Log("goodsValue : " + productInfo.ProductCode);

        NetworkController.Instance.RequestToGameServer(targetProcess, soulStoneControl, true, (result) =>
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (int.Parse(result["contents"]["result_code"].ToString()))
				{
					case 0:
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.BUY_SOULSTONE, productInfo.Price.ToString());

                        // SetVipReward runs only when the locally held VIP grade is higher than
                        // the grade in the server response.
                        if (DataController.Instance.Player.VipInfo.Grade > result["contents"]["vip_info"]["vip_grade"].ToInt())
                        {
                            DataController.Instance.SetVipReward(result["contents"]["vip_inven_reward"].ToInt(),
                                                                 result["contents"]["vip_cost_reward"].ToInt(),
                                                                 result["contents"]["vip_bp_reward"].ToInt());
                        }

						// For product codes 1 to 6, a flag value is added to CheckValue when
						// CheckBitValue returns false for it. Each code has its own value,
						// doubling from 512 for code 1 to 16384 for code 6. For example, with
						// CheckValue 0, a first buy of code 1 sets it to 512 and isPopupOpen to
						// true. A later buy of code 1 leaves it unchanged with isPopupOpen false.
						// Other codes never set isPopupOpen.
						switch (productInfo.StoreType)
						{
							case StoreType.SoulShop:
								int checkValue = DataController.Instance.CheckValue;
								bool isPopupOpen = false;
								switch(productInfo.ProductCode)
								{
								    case 1:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 512);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 512;
								        break;
								    case 2:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 1024);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 1024;
								        break;
								    case 3:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 2048);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 2048;
								        break;
								    case 4:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 4096);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 4096;
								        break;
								    case 5:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 8192);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 8192;
								        break;
								    case 6:
										isPopupOpen = isPopupOpen || !CommonDataTypeExtension.CheckBitValue(checkValue, 16384);
										if (isPopupOpen)
											DataController.Instance.CheckValue += 16384;
								        break;
								}

								// During battle, a plain message is shown whose Close button calls
								// BattleLogic.OpenContinuePopUp. Outside battle, the PayComplete
								// pop-up is used. Both paths add only the first package entry's
								// value, and an empty PackgeInfos throws. Both fetch mail on a VIP
								// bonus, a gift or a set isPopupOpen flag.
								if (BattleLogic.Instance != null)
								{
									DataController.Instance.Player.VipInfo.ResetSoulStoneVipData(result["contents"]["vip_info"]);

									DataController.Instance.Player.SoulStone += productInfo.PackgeInfos[0].PackgeValue;

									if (result["contents"]["vip_info"]["vip_bonus_cnt"].ToInt() > 0 ||
										result["contents"]["is_gift"].ToInt() == 1 ||
										isPopupOpen)
									{
										DataController.Instance.GetLatestMail(true, false);
									}

									OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuySoulStone"), LangaugeController.Instance.GetText("ContentBuySoulStone"),
										new ButtonInfo("Close", ButtonType.PositiveButton, BattleLogic.Instance.OpenContinuePopUp));
								}
								else
								{
									Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>().BackUp(productInfo, (result["contents"]["is_gift"].ToInt() == 1), targetProcess);

									DataController.Instance.Player.VipInfo.ResetSoulStoneVipData(result["contents"]["vip_info"]);

									if (result["contents"]["vip_info"]["vip_bonus_cnt"].ToInt() > 0 ||
										result["contents"]["is_gift"].ToInt() == 1 ||
										isPopupOpen)
									{
										DataController.Instance.GetLatestMail(true, false);
									}

									DataController.Instance.Player.SoulStone += productInfo.PackgeInfos[0].PackgeValue;

									Instance.OpenPopUp((int)PopUpMenu.PayComplete);
								}
								break;

							// Package purchases always fetch the latest mail. They mark the
							// ProductInfos entry that compares equal to the bought product as sold
							// out.
							case StoreType.PakageShop:
								Instance.GetSubMenu(PopUpMenu.PayComplete).GetComponent<PayCompletePopUpUI>().BackUp(productInfo, (result["contents"]["is_gift"].ToInt() == 1), targetProcess);

								DataController.Instance.Player.VipInfo.ResetPackageVipData(result["contents"]["vip_info"]);

								// ElementAt walks the dictionary's values in enumeration order, so
								// each index visits one entry.
								for (int i = 0; i < DataController.Instance.ProductInfos.Count; ++i)
								{
									ProductInfo tempProductInfo = DataController.Instance.ProductInfos.ElementAt(i).Value;

                                    if (tempProductInfo == productInfo)
									{
										tempProductInfo.IsSoldOut = true;
									}
								}

								DataController.Instance.GetLatestMail(true, false);

								Instance.OpenPopUp((int)PopUpMenu.PayComplete);
								break;
						}

						break;

					case 1:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadProductCode"));
						break;

					case 2:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadBuyAlerady"));
						break;

					default:
						Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
							{
								Instance.ClosePopUp();
                                SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
							}));
						break;
				}
			}
			else
			{
				Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
					{
						Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
			}
		});
	}

	/// <summary>
	/// The goods tier is the text after the first underscore in the clicked object's name. For
	/// example, "Candy_2" gives tier 2, priced at 6 soul stones, and tier 0 costs 1000 gold. A name
	/// without an underscore, a non-numeric tier or a tier outside 0 to 2 throws before any request
	/// is sent.
	/// </summary>
	void OnClickCandyButton(GameObject target)
	{
        ClosePopUp();

		int[] candyPrice = new int[3] { 1000, 3, 6 };

		int goodsValue = int.Parse(target.name.Split('_')[1]);
		int price = candyPrice[goodsValue];

		// Checks the balance locally first. If it is too low, the method offers a Buy button that
		// opens the matching shop and sends nothing to the server.
		switch (goodsValue)
		{
			case 0:
				if (DataController.Instance.Player.Gold < price)
				{
					OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyCandy"), LangaugeController.Instance.GetText("NotenoughGold"),
						new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
						{
							ClosePopUp();
							OpenPopUp((int)PopUpMenu.GoldShop);
						}));

					return;
				}
				break;

			case 1:
			case 2:
				if (DataController.Instance.Player.SoulStone < price)
				{
					OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyCandy"), LangaugeController.Instance.GetText("NotenoughGoldToCand"),
						new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
						{
							ClosePopUp();
							OpenPopUp((int)PopUpMenu.SoulStoneShop);
						}));

					return;
				}
				break;

			default:break;
		}

		string command = "shop/shop.buy_candy.php";

		WWWForm candyControl = new WWWForm();

		candyControl.AddField("user_id", DataController.Instance.Player.Id);
		candyControl.AddField("candy_type", 0);
		candyControl.AddField("candy_tier", goodsValue);

		// Uses the command-string overload of RequestToGameServer, run as a coroutine on this
		// object.
		StartCoroutine(NetworkController.Instance.RequestToGameServer(command, candyControl, true, (result) =>
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (int.Parse(result["contents"]["result_code"].ToString()))
				{
					case 0:
						// The price is subtracted locally only after the server reports success.
						// The new candy is keyed by the id the server returns, and Add throws if
						// that id is already present.
						switch (goodsValue)
						{
							case 0:
								DataController.Instance.Player.Gold -= price;
								break;

							case 1:
							case 2:
								DataController.Instance.Player.SoulStone -= price;
								break;

							default:break;
						}

						DataController.Instance.Player.Candies.Add(result["contents"]["id"].ToString(),
							new CandyInfo(result["contents"]["id"].ToString(), goodsValue));

						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyCandy"), LangaugeController.Instance.GetText("ContentSoulStone"));
                        break;

					// result_code 1 repeats the insufficient-balance prompt, with the default
					// close button as the second button.
					case 1:
						switch (goodsValue)
						{
							case 0:
								OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyCandy"), LangaugeController.Instance.GetText("NotenoughGold"),
									new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
									{
										ClosePopUp();
										OpenPopUp((int)PopUpMenu.GoldShop);
									}), Instance.DefaultButtonInfo);
								break;

							case 1:
							case 2:
								OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyCandy"), LangaugeController.Instance.GetText("NotenoughGoldToCand"),
									new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
									{
										ClosePopUp();
										OpenPopUp((int)PopUpMenu.SoulStoneShop);
									}), Instance.DefaultButtonInfo);
								break;

							default:
								break;
						}
						break;

					default:
						Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
							{
								Instance.ClosePopUp();
								SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
							}));
						break;
				}
			}
			else
			{
				Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
					{
						Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
			}
		}));
	}

	/// <summary>
	/// The discounted price is (100 - saleRate) / 100 * soulStone, rounded to the nearest int. For
	/// example, saleRate 20 on 50 soul stones gives 40, and saleRate 0 keeps the full price. The
	/// local balance is checked against this rounded price, which is also the amount deducted after
	/// success.
	/// </summary>
	public void OnClickGold(GoldShopItemInfo itemInfo)
	{
		ClosePopUp();

		float finalPrice = (100f - itemInfo.saleRate) / 100f * (itemInfo.soulStone);
		int price = Mathf.RoundToInt(finalPrice);

		Debug.Log(finalPrice + " / " + price);

		if (DataController.Instance.Player.SoulStone < price)
		{
			OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleErrorBuyGold"), LangaugeController.Instance.GetText("NotenoughSoulStoneToGold"),
				new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
				{
					ClosePopUp();
					OpenPopUp((int)PopUpMenu.SoulStoneShop);
				}), Instance.DefaultButtonInfo);

			return;
		}

        WWWForm gold_control = new WWWForm();
		gold_control.AddField("buy_type", itemInfo.goodsValue);

		NetworkController.Instance.RequestToGameServer(Process.SHOP_GOLD, gold_control, true, (result) =>
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (int.Parse(result["contents"]["result_code"].ToString()))
				{
					case 0:
						// On success, the gold bought plus its bonus gold is credited. The daily
						// quest data in the response is applied and a purchase event is tracked.
						DataController.Instance.Player.SoulStone -= price;
						DataController.Instance.Player.Gold += itemInfo.gold + itemInfo.bonusGold;
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleBuyGold"), LangaugeController.Instance.GetText("ContentBuyGold"));
						DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.BUY_GOLD, itemInfo.gold.ToString());
						break;

					case 1:
						OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleErrorBuyGold"), LangaugeController.Instance.GetText("NotenoughSoulStoneToGold"),
							new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
							{
								ClosePopUp();
								OpenPopUp((int)PopUpMenu.SoulStoneShop);
							}), Instance.DefaultButtonInfo);
						break;

					default:
						Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
							{
								Instance.ClosePopUp();
								SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
							}));
						break;
				}
			}
			else
			{
				Instance.OpenPopUp((int)PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
					{
						Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
			}
		});
	}

	/// <summary>
	/// -1 when no pop-up is open.
	/// </summary>
	public int CurrentPopUpIndex
	{
		get
		{
			return _currentPopUp;
		}
	}

	/// <summary>
	/// Reads from subMenus by index, not from the PopUps cache, and is null when no pop-up is open.
	/// </summary>
	public BaseMenuUI CurrentPopUp
	{
		get
		{
			return CurrentPopUpIndex >= 0 ? subMenus[CurrentPopUpIndex] : null;
		}
	}

	public string Title
	{
		get
		{
			return _title;
		}
		set
		{
			_title = value;
		}
	}

	public string Content
	{
		get
		{
			return _content;
		}
		set
		{
			_content = value;
		}
	}

	/// <summary>
	/// Only this button setter replaces null with the default close button. The other button
	/// setters store null as given.
	/// </summary>
	public ButtonInfo FirstButtonInfo
	{
		get
		{
			return _firstButtonInfo;
		}
		set
		{
			_firstButtonInfo = value != null ? value : DefaultButtonInfo;
		}
	}

	public ButtonInfo SecondButtonInfo
	{
		get
		{
			return _secondButtonInfo;
		}
		set
		{
			_secondButtonInfo = value;
		}
	}

	public ButtonInfo ThirdButtonInfo
	{
		get
		{
			return _thirdButtonInfo;
		}
		set
		{
			_thirdButtonInfo = value;
		}
	}

	public ButtonInfo FourthButtonInfo
	{
		get
		{
			return _fourthButtonInfo;
		}
		set
		{
			_fourthButtonInfo = value;
		}
	}

	public ButtonInfo CloseButtonInfo
	{
		get
		{
			return _closeButtonInfo;
		}
		set
		{
			_closeButtonInfo = value;
		}
	}

	public ButtonInfo DefaultButtonInfo
	{
		get
		{
			return _defaultButtonInfo;
		}
	}
}
