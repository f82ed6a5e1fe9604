/*
 * Fills one row of the relation list from the entry at a given position in
 * DataController.Instance.Relations. It shows the row number, the name with its explanation, and
 * one monster thumbnail per group the relation needs. A thumbnail is dimmed when the player owns
 * no monster of that group. The row background is dimmed unless every group is owned.
 */
using UnityEngine;
using System.Linq;

public class RelationBarObject : MonoBehaviour
{
	public UILabel code;
	public UILabel explanation;
	public BaseThumbObject[] thumbs;
	private int _index;
	
	public void SetRelationBar(int index)
	{
		_index = index;
		
		var temp = DataController.Instance.Relations.ElementAt(_index);
		var relationInfo = temp.Value;
		code.text = (_index + 1).ToString();
		explanation.text = relationInfo.Name + " : " + relationInfo.Explanation;
		bool getRelationBonus = true;
		for(int i = 0; i < thumbs.Length; ++i)
        {
            thumbs[i].transform.parent.gameObject.SetActive(false);
        }
		// MonsterIndexes.Count must not exceed thumbs.Length. With zero groups, getRelationBonus
		// stays true and the row is drawn at full color.
		for(int i = 0; i < relationInfo.MonsterIndexes.Count; ++i)
		{
            thumbs[i].transform.parent.gameObject.SetActive(true);
			
			var seen = DataController.Instance.Player.Monsters.Where(l => l.Value.MonsterGroup == relationInfo.MonsterIndexes[i]).Count() > 0;
			getRelationBonus = getRelationBonus && seen;

            try
            {
			if(seen)
			{ 
                thumbs[i].SetThumb(DataController.Instance.MinimumMonsterIndexInGroup[relationInfo.MonsterIndexes[i]]);
                thumbs[i].thumb.color = Color.white;
			}
			else
			{

                thumbs[i].SetThumb(DataController.Instance.MinimumMonsterIndexInGroup[relationInfo.MonsterIndexes[i]]);
                thumbs[i].thumb.color = new Color(1, 1, 1, 0.5f);
			}
            }
            catch (System.Exception)
            {

                // A failed lookup, such as a group missing from MinimumMonsterIndexInGroup, is
                // logged with the relation index, name and group, and the loop goes on to the next
                // group.
                Debug.LogWarning(relationInfo.Index + ":" + relationInfo.Name + ":" + relationInfo.MonsterIndexes[i]);
            }
		}
        GetComponent<UISprite>().color = getRelationBonus ? Color.white : new Color(1, 1, 1, 0.8f);
		gameObject.name = "RelationBar_" + _index.ToString("000");
	}
}
