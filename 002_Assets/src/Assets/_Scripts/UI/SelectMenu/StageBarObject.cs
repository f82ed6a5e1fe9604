/*
 * Shows one stage row of an act with status text, round and stamina counts, reward thumbnails and
 * grade stars. Awake builds a fixed pool of six monster and two item reward thumbnails from
 * rewardThumbPrefab. SetStage fills or hides them for a given stage, so Awake must have run first.
 * OnClick passes the stored stage index to BattleMenuLogic.SelectStage.
 */
using UnityEngine;
using System.Linq;

public class StageBarObject : MonoBehaviour
{
	public UILabel index;
	public UILabel name;
	public UILabel status;
	public UILabel round;
	public UILabel stamina;
	private int _index;
	public RewardThumbObject[] monsterRewards;
	public RewardThumbObject[] itemRewards;
	
	public GameObject rewardThumbPrefab;
	public UISprite[] grades;
	public UIGrid monsterRewardRoot;
	public UIGrid itemRewardRoot;

	void Awake()
	{
		// Arrays assigned in the Inspector are replaced by the new children created here, which
		// are scaled to 0.4 with their labels turned off.
		monsterRewards = new RewardThumbObject[6];
		itemRewards = new RewardThumbObject[2];
		for(int i = 0; i < monsterRewards.Length; ++i)
		{
            monsterRewards[i] = NGUITools.AddChild(monsterRewardRoot.gameObject, rewardThumbPrefab).GetComponent<RewardThumbObject>();
            monsterRewards[i].gameObject.name = "MonsterReward_" + i;
            monsterRewards[i].transform.localScale = Vector3.one * 0.4f;
            monsterRewards[i].GetComponentInChildren<UILabel>().enabled = false;
		}
        // Reposition lays out the grid once all of its children have been added.
        monsterRewardRoot.Reposition();

        for (int i = 0; i < itemRewards.Length; ++i)
		{
            itemRewards[i] = NGUITools.AddChild(itemRewardRoot.gameObject, rewardThumbPrefab).GetComponent<RewardThumbObject>();
            itemRewards[i].gameObject.name = "ItemReward_" + i;
            itemRewards[i].transform.localScale = Vector3.one * 0.4f;
            itemRewards[i].GetComponentInChildren<UILabel>().enabled = false;
		}

        itemRewardRoot.Reposition();
	}

	public void SetStage(string actId, string stageId)
	{
		// A stage id whose ToInt value is 10203 gives index 2 in the act's Stages list and shows
		// the number 3.
		_index = stageId.ToInt() % 100 - 1;
        var temp = DataController.Instance.GetActInfo(actId).Stages[_index];
		index.text = (_index + 1).ToString();
        name.text = temp.Name;
        // Visited stages show no status text. Other statuses show the enum name in upper case,
        // such as NEW.
        status.text = temp.StageStatus != Status.Visited ? temp.StageStatus.ToString().ToUpper() : string.Empty;

        if (temp.StageId.ToInt().Slice(1,2) == 3)
        {
            GetComponent<UISprite>().spriteName = "StageBar_Hidden";
            index.text = string.Empty;
        }
        else
        {
            GetComponent<UISprite>().spriteName = "StageBar_" + temp.StageBarSpriteIndex;
            index.text = (_index + 1).ToString();
        }

        gameObject.name = "StageBar_" + temp.StageId;
		// New stages restart the alpha tween. The other listed statuses stop it and pin alpha at
		// 1, so a pulse from an earlier setup does not leave the label half faded.
		switch (temp.StageStatus) 
		{
		case Status.Closed:
		case Status.Visited:
		case Status.Clear:
			status.GetComponent<TweenAlpha>().enabled = false;
			status.alpha = 1;
			break;
		case Status.New:
			status.GetComponent<TweenAlpha>().ResetAndBegin();
			break;
		}
		round.text = temp.Round.ToString();
		stamina.text = temp.Stamina.ToString();
		
		// Monster rewards fill up to six slots, and Formation or Item rewards fill up to two.
		// Unused slots are hidden, and rewards beyond the slot count are not shown.
		var rewards = temp.Rewards.Where(l => l.RewardType == RewardType.Monster).ToList();
		for(int i = 0; i < monsterRewards.Length; ++i)
		{
			if(i >= rewards.Count)
			{
				monsterRewards[i].gameObject.SetActive(false);
			}
			else
			{
				monsterRewards[i].SetRewardThumb(rewards[i]);
				monsterRewards[i].gameObject.SetActive (true);
			}
		}
		rewards = temp.Rewards.Where(l => l.RewardType == RewardType.Formation || l.RewardType == RewardType.Item).ToList();

		for(int i = 0; i < itemRewards.Length; ++i)
		{	
			if(i >= rewards.Count)
			{
				itemRewards[i].gameObject.SetActive(false);
			}
			else
			{
				itemRewards[i].SetRewardThumb(rewards[i]);
				itemRewards[i].gameObject.SetActive (true);
			}
		}
		
		var visual = 0;
		// Counts the set bits of Grades for the star display. For example, 5 has two bits set and
		// shows two full stars. Values outside 0 to 7 leave visual at 0.
		switch (temp.Grades) 
		{
		case 0:
			break;
		case 1: case 2: case 4:
			visual = 1;
			break;
		case 3: case 5: case 6:
			visual = 2;
			break;
		case 7:
			visual = 3;
			break;
		}
		for(int i = 0; i < grades.Length; ++i)
		{
			grades[i].spriteName = i < visual ? "Star_Full" : "Star_Empty";
		}
	}

	private void OnClick()
	{
        Debug.Log("12345");

		Debug.Log( _index);

        BattleMenuLogic.Instance.SelectStage(_index);
	}
}
