/*
 * Tracks floating combat texts and keeps them from overlapping: each frame, any text within 0.3
 * units of a newer text under the same parent is nudged upward. Texts register through
 * AddCombatText, which stamps a rising index used to decide which of two is older, and leave
 * through RemoveCombatText or Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTextManager : SingletonMono<CombatTextManager>
{
    List<CombatText> combatTextList = new List<CombatText>();
    int index = 0;
    float distance = 0f;
    Vector2 pushPos = Vector2.zero;

	// Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        for (int i = 0; i < combatTextList.Count; ++i)
        {
            CombatText a = combatTextList[i];
            if (a == null)
                continue;
            for (int j = 0; j < combatTextList.Count; ++j)
            {
                CombatText b = combatTextList[j];
                if (b == null)
                    continue;
                if (a == b)
                    continue;
                // Only the older text of each pair (lower index) moves, by 3 units per second of
                // game time for each close newer neighbour.
                if (a.index >= b.index)
                    continue;
                if (a.transform.parent != b.transform.parent)
                    continue;

                distance = Vector2.Distance(a.GetCurPos(), b.GetCurPos());
                if (distance < 0.3f)
                {
                    pushPos = a.GetCurLocalPos() + Vector2.up * GameManager.GetDeltaTime() * 3f;
                    a.SetCurPos(pushPos);
                }
            }
        }
    }

    public void Clear()
    {
        if (combatTextList == null)
            return;

        for (int i = 0; i < combatTextList.Count; ++i)
        {
            if (combatTextList[i] != null)
                Destroy(combatTextList[i].gameObject);
        }

        combatTextList.Clear();
    }
    
    public void AddCombatText(CombatText ct)
    {
	    // Wraps the counter before it overflows; after the wrap, new texts compare as older than
	    // texts added before it.
	    if (index >= System.Int32.MaxValue-1)
	    {
	        index = 0;
	    }

        ct.index = index++;
        combatTextList.Add(ct);
    }

    public void RemoveCombatText(CombatText ct)
    {
        combatTextList.Remove(ct);
    }
}
