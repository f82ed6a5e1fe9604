/*
 * Rotates through three banner rows. Each message fills the row at _curTopIndex and replays its
 * tween, then the index advances 0→1→2→0.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopChaItems : MonoBehaviour
{
    public List<UITweener> _tweener = new List<UITweener>();
    public List<SystemItem> _systemItems = new List<SystemItem>();

    int _curTopIndex;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowTopChat(string meesageType, string nickName, string charIndex, string msg)
    {
        _systemItems[_curTopIndex].SytemSet(meesageType, nickName, charIndex, msg);
        _tweener[_curTopIndex].ResetAndBegin();
        
        _curTopIndex++;
        // Wraps after 2, so both lists need at least three entries, and any extra entries are
        // never used.
        if (_curTopIndex > 2)
        {
            _curTopIndex = 0;
        }
    }
}
