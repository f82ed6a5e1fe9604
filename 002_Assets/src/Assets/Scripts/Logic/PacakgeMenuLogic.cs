/*
 * Drives a training-room panel from the player's training record. Update polls the record on every
 * 30th frame and shows the remaining time as HH:MM:SS. It calls SetTrainingRoom when the status
 * moves from Training to Done, or when it becomes Fail. SetTrainingRoom chooses the speech bubble,
 * monster and animation for the current state. In the Training state it repeats SetActorAnimation
 * every three seconds, which restarts MoveAndAttack: on one call the monster walks forward and
 * starts the looping PlayAttackAnimation, and five calls later it walks back. UnsetTrainingRoom
 * resets the counters, coroutines, repeat and monster position.
 */
using UnityEngine;
using System.Collections;

public class TrainingRoom : MonoBehaviour
{
	public GameObject[] speechBubbles;
	public UILabel trainingRemainTime;
	public UISprite target;

	public MenuActorUI monster;
	public GameObject lockScreen;
	
	/// <summary>
	/// Counts Update calls so the body runs only when the pre-increment value is a multiple of 30.
	/// UnsetTrainingRoom sets it back to zero.
	/// </summary>
	int frameCount = 0;
	/// <summary>
	/// Counts MoveAndAttack calls. The value mod 6 chooses the step: 0 walks forward, 5 walks back,
	/// and 1–4 do nothing.
	/// </summary>
	int count = 0;
	/// <summary>
	/// Last status seen, so that Done rebuilds the room only on the Training-to-Done edge and not
	/// on every poll.
	/// </summary>
	TrainingStatus previousStatus;
	// Use this for initialization
	void Start () 
	{
		
		// Resting point that UnsetTrainingRoom restores and MoveAndAttack walks back to.
		monster.cachedPosition = new Vector3(-78, -195, 0);

		// Hooked onto the monster's attack action so the training target flashes red and shakes.
		monster.attackAction = () =>
		{
			target.GetComponent<ColorBlinkEffect>().Init(0.3f, 0.03f, Color.red);
			target.GetComponent<ShakeEffect>().Init(0.15f, 0.01f, 200);
		};
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(DataController.Instance.Player.TrainingInfo == null)
		{
			return;
		}
		// Post-increment means the check sees 0, 30, 60 and so on. The label therefore refreshes
		// on the first Update call and on every 30th call after it.
		if(frameCount++ % 30 != 0) return;
		
		var ts = DataController.Instance.Player.TrainingInfo.GetRemainTime();
		switch(DataController.Instance.Player.TrainingInfo.isDone)
		{
		case TrainingStatus.Training:
			trainingRemainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
			trainingRemainTime.color = Color.black;
			break;
			
		case TrainingStatus.Done:
			// Only the Training-to-Done edge rebuilds the room; later Done polls just keep the
			// label white.
			if(previousStatus == TrainingStatus.Training)
			{
				SetTrainingRoom();
			}
			
			trainingRemainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
			trainingRemainTime.color = Color.white;
			break;
			
		// The component is disabled after SetTrainingRoom, because that method sets enabled to
		// true while a record exists. Disabling earlier would let Update keep polling.
		case TrainingStatus.Fail:
			SetTrainingRoom();
			this.enabled = false;
			break;
		}
		
		// Recorded after the switch so the next poll can detect a status edge.
		previousStatus = DataController.Instance.Player.TrainingInfo.isDone;
	}
	
	/// <summary>
	/// Lock screen follows team level. With a record, the room shows that record's monster and
	/// state; without one, it shows the pending or default selection.
	/// </summary>
	public void SetTrainingRoom()
	{
		lockScreen.SetActive(DataController.Instance.Player.TeamLevel < CommonValue.MinimumTeamLevelForTrainingRoom);

		if(DataController.Instance.Player.TrainingInfo != null)
		{
			// Syncing previousStatus here stops the next Update from seeing a stale edge and
			// calling back in.
			previousStatus = DataController.Instance.Player.TrainingInfo.isDone;
			this.enabled = true;

			// The actor is rebuilt only when the trained monster's index differs from the one
			// already shown.
			if(monster.actorIndex != DataController.Instance.Player.Monsters[DataController.Instance.Player.TrainingInfo.Id].Index)
			{
				monster.InitActorUI(DataController.Instance.Player.Monsters[DataController.Instance.Player.TrainingInfo.Id].Index);
			}
			monster.Awake();
			
			switch(DataController.Instance.Player.TrainingInfo.isDone)
			{
			case TrainingStatus.Training:
				speechBubbles[2].gameObject.SetActiveExclusive(true, speechBubbles);
				speechBubbles[2].transform.FindChild("Label").GetComponent<UILabel>().text = "훈련중";
				speechBubbles[2].gameObject.GetComponent<UISprite>().spriteName = "TrainingRoomSpeechBubble_2";
				speechBubbles[2].transform.FindChild("Label").GetComponent<UILabel>().color = (new Color(1f, 0.36078431372549019607843137254902f, 0.36078431372549019607843137254902f));;
				// Starts the walk and attack cycle after 2 s, then every 3 s. UnsetTrainingRoom
				// and the no-record branch cancel it.
				InvokeRepeating("SetActorAnimation", 2.0f, 3.0f);		// 캐릭터 출동 애니메이션
				break;

			case TrainingStatus.Done:
				speechBubbles[2].gameObject.SetActiveExclusive(true, speechBubbles);
				speechBubbles[2].gameObject.GetComponent<UISprite>().spriteName = "TrainingRoomSpeechBubble_4";
				speechBubbles[2].transform.FindChild("Label").GetComponent<UILabel>().text = "PERFECT!!";
				speechBubbles[2].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
				// UnsetTrainingRoom sets Idle itself, so the final animation must be set after it.
				// This matters for Fail's Groggy.
				UnsetTrainingRoom();
				monster.SetAnimation(AnimationType.Idle);
				break;
				
			case TrainingStatus.Fail:
				speechBubbles[3].gameObject.SetActiveExclusive(true, speechBubbles);
				UnsetTrainingRoom();
				monster.SetAnimation(AnimationType.Groggy);
				break;
			
			}
		}
		else
		{
			// With no record, polling and the cycle stop. Bubble 1 shows with the monster chosen
			// in HomeMenuLogic.TrainingMonsterId; otherwise bubble 0 shows with actor 0.
			this.enabled = false;
			CancelInvoke("SetActorAnimation");
			if(!string.IsNullOrEmpty(HomeMenuLogic.TrainingMonsterId))
			{
				monster.InitActorUI(DataController.Instance.Player.Monsters[HomeMenuLogic.TrainingMonsterId].Index);
				speechBubbles[1].gameObject.SetActiveExclusive(true, speechBubbles);
			}
			else
			{
				monster.InitActorUI(0);
				speechBubbles[0].gameObject.SetActiveExclusive(true, speechBubbles);
			}
			UnsetTrainingRoom();
			monster.SetAnimation(AnimationType.Idle);
		}
	}
	
	public void SetActorAnimation()
	{
		// Stopping by name first keeps a single MoveAndAttack alive if the repeat fires while an
		// earlier one is still waiting.
		StopCoroutine("MoveAndAttack");
		StartCoroutine("MoveAndAttack");
	}
	
	public void UnsetTrainingRoom()
	{
		// Zeroing count makes the next cycle begin with a forward walk. StopAllCoroutines also
		// ends the attack loop.
		frameCount = 0;
		count = 0;
		StopAllCoroutines();
		CancelInvoke("SetActorAnimation");
		monster.SetAnimation(AnimationType.Idle);
		monster.GetComponent<TweenPosition>().enabled = false;
		monster.transform.localPosition = new Vector3(-78, -195, 0);
		monster.monsterTextures.transform.localScale = Vector3.one;
	}
	
	public IEnumerator MoveAndAttack()
	{		
		if(count % 6 == 0)
		{
			monster.moveTo = new Vector3(30, -195, 0);
			monster.SetAnimation(AnimationType.MoveForward);
			// A looping walk animation gets a tweened glide. Otherwise the monster waits the move
			// duration and then jumps to the target.
			if(monster.CurrentSpriteAnimationInfo._isLoop)
			{
				LeanTween.moveLocal(monster.gameObject, monster.moveTo, monster.DurationForMove).setEase(LeanTweenType.easeInQuad);
				yield return new WaitForSeconds(monster.DurationForMove);
			}
			else
			{
				yield return new WaitForSeconds(monster.DurationForMove);
				monster.transform.localPosition = monster.moveTo;
			}
			// The attack loop keeps running through calls 1–4 and is stopped on call 5.
			StartCoroutine("PlayAttackAnimation");
		}
		else if(count % 6 == 5)
		{
			StopCoroutine("PlayAttackAnimation");
			monster.SetAnimation(AnimationType.MoveBackWard);
			// The sprite is mirrored while walking back and restored to Vector3.one once it
			// arrives.
			monster.monsterTextures.transform.localScale = new Vector3(-1, 1, 1); //어택끝나면 원상회복
			if(monster.CurrentSpriteAnimationInfo._isLoop)
			{
				LeanTween.moveLocal(monster.gameObject, monster.cachedPosition, monster.DurationForMove).setEase(LeanTweenType.easeInQuad);
				yield return new WaitForSeconds(monster.DurationForMove);
			}
			else
			{
				yield return new WaitForSeconds(monster.DurationForMove);
				monster.transform.localPosition = monster.cachedPosition;
			}
			monster.monsterTextures.transform.localScale = Vector3.one; //뒤로다가고 원상회복
			monster.SetAnimation(AnimationType.Idle);
		}
		count++;		
	}
	
	public IEnumerator PlayAttackAnimation()
	{
		while(true)
		{
			monster.SetAnimation(AnimationType.Attack);
			yield return new WaitForSeconds(0.2f);
			monster.DoAttack();
			// Waits the animation length minus the 0.2 s already spent, plus a random 0.3, 0.4 or
			// 0.5 s, because the integer Range excludes 6.
			yield return new WaitForSeconds(monster.CurrentSpriteAnimationInfo.TotalAnimationTime - 0.2f + UnityEngine.Random.Range(3, 6)/10f);
			// Range(0, 10) yields 0–9, so only 8 or 9 pass. That gives a 2-in-10 chance of a 2 s
			// groggy pause.
			if(UnityEngine.Random.Range(0, 10) > 7)
			{
				monster.SetAnimation(AnimationType.Groggy);
				yield return new WaitForSeconds(2.0f);
			}
			monster.SetAnimation(AnimationType.Idle);
			// Idles for 1.0–1.9 s, because Range(10, 20) yields 10–19.
			yield return new WaitForSeconds(UnityEngine.Random.Range(10, 20)/10f);
		}
	} 
	
	public void SetTrainingTarget()
	{
		// Below the required team level this shows an error popup and stays. Otherwise it opens
		// the Inventory main menu at sub-menu 12.
		if(DataController.Instance.Player.TeamLevel < CommonValue.MinimumTeamLevelForTrainingRoom)
		{
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleTrainingError"), "Rank should be more than 10 for training",
				new ButtonInfo("Confirm", ButtonType.PositiveButton, () => PopUpLogic.Instance.ClosePopUp()));
			return;
		}
		var mainMenu = MainMenu.Inventory;
		var subMenu = 12;
		MenuLogic.Instance.SetMenu(mainMenu, subMenu);
	}
	
	public void SetTrainingTime(GameObject target)
	{
		int hour = 0;
		// The part of the button name after the first underscore chooses the hours, so the name
		// must contain an underscore. Index 0 gives 1, 1 gives 3, 2 gives 10, and any other index
		// passes 0; for example "X_2" gives 10.
		switch (target.name.Split('_')[1].ToInt())
		{
		case 0:
			hour = 1;
			break;
		case 1:
			hour = 3;
			break;
		case 2:
			hour = 10;
			break;
		}
		HomeMenuLogic.Instance.SetTraining(hour);
	}
	
	public void CancleSettingTrainingTarget()
	{
		// Clears the pending choice. With no active record, the rebuild then falls back to bubble
		// 0 and actor 0.
		HomeMenuLogic.TrainingMonsterId = string.Empty;
		SetTrainingRoom();
	}
}
