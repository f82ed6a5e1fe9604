/*
 * Builds the list of helpers offered before a battle and shows one scroll bar per helper, followed
 * by a "no helper" bar. GetHelperList fills the static Helpers list with up to six generated
 * monsters that match the leader's rating. Outside the tutorial it adds up to three non-friend
 * strangers, then friends whose cooldown has passed. SetUI grows or shrinks the pooled bars to
 * that count, binds each bar to the helper at the same index, and re-adds the trailing empty bar.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class BattleHelperUI : BaseMenuUI 
{
	public UIScrollView battleHelperBarsRoot;
	public GameObject battleHelperBarPrefab;
	public GameObject battleDontHelperPrefab;
	private List<BaseFriendBarObject> _clonedHelperBars = new List<BaseFriendBarObject>();
	/// <summary>
	/// Static, so every instance shares it; GetHelperList clears it each time, so it holds only the
	/// latest list.
	/// </summary>
	public static List<FollowInfo> Helpers = new List<FollowInfo>();
	public GameObject _info;

	void Start()
	{
		// Hides the info panel once the player drags the list; SetUI shows it again.
		battleHelperBarsRoot.onDragFinished = delegate() {
			_info.SetActive(false);
		};
	}
	
	private void GetHelperList()
	{
		Helpers.Clear();
		
		System.Random rnd = new System.Random();
		var myLevel = DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Level;
		var myRating = DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Rating;
		
		// Candidates are all monster definitions with the leader's rating that are not trash, not
		// materials and usable as soldiers.
		var monsterKeys = DataController.Instance.Monsters.Where(l => ((l.Value.Rating == myRating) && (l.Value.IsTrash == 0) && (l.Value.MonsterType != MonsterType.Materials) && l.Value.EnableAsSoldier)).ToDictionary(l => l.Key, l => l.Value).Keys.ToList<int>();
		// A shuffled index order, so the first six picks are random and never repeat a key.
		var keyIndexes = Enumerable.Range(0, monsterKeys.Count).OrderBy(x => rnd.Next()).ToArray();
		for(int i = 0; i < Mathf.Min(6, monsterKeys.Count); i++)
		{
			// The skill level is (rating + 1) * 10 capped by the skill's MaxLevel; for example,
			// rating 2 gives 30, or the cap if lower. A monster without an active skill gets 1.
			var skillMaxLevel = (DataController.Instance.Monsters[monsterKeys[keyIndexes[i]]].ActiveSkill != null) ? Mathf.Clamp((myRating + 1) * 10, 1, DataController.Instance.Monsters[monsterKeys[keyIndexes[i]]].ActiveSkill.MaxLevel) : 1;
			var followMonster = new FollowInfo();
			// The int Range excludes its upper bound, so the level is within five of the leader's
			// (leader 20 gives 15 to 25), then clamped to 1 through MaxLevel + 1.
			followMonster.InitAsFollwer(monsterKeys[keyIndexes[i]], Mathf.Clamp(UnityEngine.Random.Range(myLevel - 5, myLevel + 6), 1, DataController.Instance.Monsters[monsterKeys[keyIndexes[i]]].MaxLevel + 1), skillMaxLevel, 0);
			Helpers.Add(followMonster);
		}
		
		//인게임 튜토리얼에서는 스트레인저 도움을 받으면 안된다.
		if(!TutorialController.Instance.OnTutorial)
		{
			var strangersWhoNotFriend = DataController.Instance.Player.Strangers.Where(l => !DataController.Instance.Player.Follows.ContainsKey(l.Key)).ToDictionary(l => l.Key, l => l.Value);
			strangersWhoNotFriend = strangersWhoNotFriend.Where(l => (DataController.Instance.ServerNow - l.Value.FightTime).TotalHours >= CommonValue._strangerFightCollTime).ToDictionary(l => l.Key, l => l.Value);
			
			keyIndexes = Enumerable.Range(0, strangersWhoNotFriend.Count).OrderBy(x => rnd.Next()).ToArray();
			
			// Exactly min(3, count) strangers are tried, and a skipped duplicate is not replaced,
			// so fewer than three may be added.
			for(int i = 0; i < Mathf.Min(3, strangersWhoNotFriend.Count); i++)
			{
				if(Helpers.Count(l => (l.Id == strangersWhoNotFriend.ElementAt(keyIndexes[i]).Value.Id)) > 0)
				{
					continue;
				}
				else
				{
					Helpers.Add(strangersWhoNotFriend.ElementAt(keyIndexes[i]).Value);
				}
			}
		}
		
		// Mutual and one-way follows each have their own cooldown in hours; a friend is listed
		// only once that many hours have passed since its FightTime.
		Helpers.AddRange(DataController.Instance.Player.Follows.Values.Where(l => (l.IsEachOther && (DataController.Instance.ServerNow - l.FightTime).TotalHours >= CommonValue._eatchOtherFightCollTime)).ToList<FollowInfo>());
		Helpers.AddRange(DataController.Instance.Player.Follows.Values.Where(l => (!l.IsEachOther && (DataController.Instance.ServerNow - l.FightTime).TotalHours >= CommonValue._followFightCollTime)).ToList<FollowInfo>());
	}
	
	public override void SetUI ()
	{
		_info.SetActive(true);
		GetHelperList();
		
		//helperBars를 삽입한다.
		var d = Helpers.Count;
		// The trailing empty bar from the last call is removed first, so the count below covers
		// helper bars only.
		if(_clonedHelperBars.Count > 0 && _clonedHelperBars.Last().name == "HelperBar_1001")
		{
			var prevEmpty = _clonedHelperBars.Last();
			_clonedHelperBars.Remove(prevEmpty);
			GameObject.DestroyImmediate(prevEmpty.gameObject);
		}
		var c = _clonedHelperBars.Count;
		
		//동적으로 friendBar를 add/remove 한다.
		if(c > d)
		{
			for(int i = 0; i < c - d; i++)
			{
				var prefab = _clonedHelperBars.Last();
				_clonedHelperBars.Remove(prefab);
				GameObject.DestroyImmediate(prefab.gameObject);
			}
		}
		else if(c < d)
		{
			for(int i = 0; i < d - c; i++)
			{
				var helperBarObject = NGUITools.AddChild(battleHelperBarsRoot.gameObject, battleHelperBarPrefab).GetComponent<BaseFriendBarObject>();
				_clonedHelperBars.Add(helperBarObject);
			}
		}
		
		for(int i = 0; i < _clonedHelperBars.Count; i++)
		{
			_clonedHelperBars[i].SetFriend(Helpers[i]);
			
			//Follows의 Enmable 조건을 통과하지 못한 녀석들이 맨 위로 올라오는 버그가 있다.
			_clonedHelperBars[i].name = "HelperBar_" + (1000 - i).ToString("0000");
		}

		//마지막에는 도움을 받지 않겠다 항목
		var helperEmpty = NGUITools.AddChild(battleHelperBarsRoot.gameObject, battleDontHelperPrefab).GetComponent<BaseFriendBarObject>();
		helperEmpty.name = "HelperBar_1001";
		_clonedHelperBars.Add(helperEmpty);
		helperEmpty = null;
		
		base.SetUI ();
		
		//ui_battle_helper.prefab에 UIGrid를 미리 부착해놔서 script 내에서 component 를 할당해주지 않아도 된다.;
		battleHelperBarsRoot.GetComponent<UIGrid>().Reposition();
		// Scrolls the list back to its starting position after the grid is repositioned.
		battleHelperBarsRoot.SetDragAmount(0.0f, 0.0f, false);
	}
	
	public override void OutUI ()
	{
		base.OutUI ();
	}
}
