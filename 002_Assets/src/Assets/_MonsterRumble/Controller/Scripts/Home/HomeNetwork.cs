/*
 * Sends training-room and push-setting requests to the game server and applies each reply to the
 * local player data and UI. SetTraining and EndTraining post to the same training-room process and
 * are told apart by the form's type field (0 to start, 1 to end). Each method reads error_code
 * first and then contents.result_code. The caller's callBack runs only after error_code "0" and
 * result_code 0, so anything that must wait for the server belongs there. A non-zero error_code
 * opens an error popup and leaves Player data as it was.
 */
using UnityEngine;
using LitJson;

public class HomeNetwork
{
	/// <summary>
	/// Starts training monsterId for trainingTime. On result_code 0 it records the start locally,
	/// may schedule a push alarm, applies quest changes and clears DataController.OnWait before
	/// calling callBack.
	/// </summary>
	public static void SetTraining(string monsterId, int trainingTime, System.Action callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", 0);
		form.AddField("character_id", monsterId);
		form.AddField("training_time", trainingTime);
		
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_TRAINING_ROOM, form, true,
		                                               delegate(JsonData result)
		{
			// error_code "0" means the server handled the call; the outcome of the training
			// request itself is read from contents.result_code.
			if(result["error_code"].ToString() == "0")
			{
				switch(result["contents"]["result_code"].ToInt())
				{
				case 0:
					// The start time is taken from DataController.ServerNow, not from the device
					// clock.
					DataController.Instance.Player.TrainingInfo = new TrainingInfo(monsterId, DataController.Instance.ServerNow, trainingTime);
					// 훈련 타입 태핑 로그
					TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERGACHA_TRAININGTIME, trainingTime.ToString(), null, 0);
					//캐릭터 훈련 로그
					TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERNAME_TRAINING, DataController.Instance.Player.Monsters[monsterId].Name, null, 0);
					
					// The alarm delay is trainingTime times 3600, e.g. a trainingTime of 2 gives
					// 7200, which is passed to AddAlarm as the string "7200".
					int alertTime = trainingTime *3600;
					// The alarm is scheduled only when the player has push enabled; PushOnOff
					// below keeps IsPush in step with the server.
					if(DataController.Instance.Player.IsPush)
					{
						PlugInManager.Instance.AddAlarm(alertTime.ToString(), 0, LangaugeController.Instance.GetText("AlarmContent"), LangaugeController.Instance.GetText("AlarmTitle"));
					}

					// Quest lists from the reply are applied only on success, so a rejected
					// request leaves quest progress unchanged.
					DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);	// 클리어 퀘스트 업데이트.
					DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);		// 오픈퀘스트 업데이트.

					// OnWait is cleared only on result_code 0; the error cases below leave it as
					// it was.
					DataController.Instance.OnWait = false;
					if(callBack != null)
						callBack();
					break;
					
				// Result codes 1 to 5 each open a message popup whose only button closes it.
				// Player data is not changed and callBack is not called.
				case 1: // 이 몬스터는 덱에 등록되어 있습니다.					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("Monsterondeck"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				case 2: //최고 렙 일대, 훈련시킬 수 없습니다
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("AlreadymaxLevel"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				// Codes 3, 4 and 5 share one generic training error text.
				case 3:
				case 4:
				case 5:
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("ContentTraninError"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				}
			}
			else
			{
				//통신에러
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
				                              LangaugeController.Instance.GetText("TitleError"), 
				                              LangaugeController.Instance.GetText("ErrorContent"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				               () => {
					Application.Quit();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}));
			}
		});
	}

	/// <summary>
	/// Ends the current training. The server reports the outcome in contents.isTrainingSuccess: 0
	/// drops the local training record, while 1 or 2 leads to the level-up animation.
	/// </summary>
	public static void EndTraining(System.Action callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", 1);
		
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_TRAINING_ROOM, form, true,
		                                               delegate(JsonData result)
		{
			// TrainingMonsterId is cleared before the reply is checked, so it is null afterwards
			// even when the request failed.
			HomeMenuLogic.TrainingMonsterId = null;
			if(result["error_code"].ToString() == "0")
			{
				switch(result["contents"]["result_code"].ToInt())
				{
				case 0:
					// isTrainingSuccess values other than 0, 1 and 2 change nothing here but still
					// reach callBack below.
					switch(result["contents"]["isTrainingSuccess"].ToInt())
					{
					// Clears scheduled alarms, drops the local training record and redraws the
					// training room on the first home sub menu.
					case 0:
						// 훈련 취소!!
						PlugInManager.Instance.AlarmClear();
						DataController.Instance.Player.TrainingInfo = null;
						HomeMenuLogic.Instance.subMenus[0].GetComponent<HomeMainUI>().trainingRoom.SetTrainingRoom();
						break;
					case 1:	// 성공      
					case 2:
						// The trained monster's id is copied into BaseMonsterId before
						// TrainingInfo is set to null on the next line, because TrainingInfo is
						// the only source of that id here.
						MonsterMenuLogic.BaseMonsterId = DataController.Instance.Player.TrainingInfo.Id;
						DataController.Instance.Player.TrainingInfo = null;
						
						// The delegate is stored in callAfterSetMenu before SetMenu is called
						// below. When run, it blocks input through OnWait and the screen block,
						// and plays the animation with total_exp and the success value. Only after
						// the animation does it return to Home and apply the daily quest data.
						MenuLogic.Instance.callAfterSetMenu = delegate{
							DataController.Instance.OnWait = true;
							SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
							SceneController.Instance.screenBlock.enabled = true;
							MonsterMenuLogic.Instance.subMenus[(int)MonsterMenu.LevelUp].GetComponent<MonsterLevelUpUI>().PlayTrainingAnimation(result["contents"]["total_exp"].ToInt(), result["contents"]["isTrainingSuccess"].ToInt(),delegate {
								MenuLogic.Instance.SetMenu(MainMenu.Home);
								DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
							});
						};
						MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.LevelUp);
						
						break;
					}		
					
					// callBack runs for every isTrainingSuccess value once result_code is 0.
					if(callBack != null)
						callBack();
					break;
					
				case 1: // 이 몬스터는 덱에 등록되어 있습니다.					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("Monsterondeck"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				case 2: //최고 레벨
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("AlreadymaxLevel"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				// Codes 3 and 4 show the same generic training error text in separate cases.
				case 3:
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("ContentTraninError"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				case 4:
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleTrainingError"), 
					                              LangaugeController.Instance.GetText("ContentTraninError"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				}
			}
			else
			{
				//통신 에러시 나가리.
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, "Internal Error", "Inernal Error");
			}
		});
	}

	/// <summary>
	/// Asks the server to switch push notifications, sending OnOff as is_push. On result_code 0,
	/// IsPush becomes true only for 1, so 0 or any other value turns it off locally.
	/// </summary>
	public static void PushOnOff(int OnOff, System.Action callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("is_push", OnOff);

		NetworkController.Instance.RequestToGameServer(Process.CONFIGURE_PUSH, form, false, delegate(JsonData result) {
			if(result["error_code"].ToString() == "0")
			{
				int code = result["contents"]["result_code"].ToInt();
				// Only result_code 0 is handled; any other code leaves IsPush unchanged and skips
				// callBack.
				switch(code)
				{
					case 0:
						DataController.Instance.Player.IsPush = (OnOff == 1);
						
						// 입력 가능하게..
						if(callBack != null)
							callBack();
						break;
				}
			}
			else
			{
				//결과값 오류..
				//응답 오류.
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
				                              LangaugeController.Instance.GetText("TitleError"), 
				                              LangaugeController.Instance.GetText("ErrorContent"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				               () => {
					PopUpLogic.Instance.ClosePopUp();
					// This button closes the popup before returning to FakeIntro, while
					// SetTraining's error button quits the application first.
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}));
			}
		});
	}
}
