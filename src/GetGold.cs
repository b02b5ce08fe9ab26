/*
 * Plays a burst of gold coins made from this object's children. StartAni records each child's
 * position, collapses it to the centre and hides it. The coroutine then shows the coins and tweens
 * them back out, flies them all to the gold counter found in the scene, and destroys this object.
 * Sounds are timed between the steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetGold : MonoBehaviour
{
    public AnimationCurve[] animationCurve;
    private List<GameObject> goldList = new List<GameObject>();
    private List<Vector3> goldStartPos = new List<Vector3>();

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void StartAni()
    {
        // Start positions are stored in the same order as goldList, so index i in both lists
        // refers to the same coin.
        foreach (Transform gold in this.transform)
        {
            goldList.Add(gold.gameObject);
            goldStartPos.Add(gold.gameObject.transform.localPosition);
            gold.gameObject.transform.localPosition = Vector3.zero;
            gold.gameObject.SetActive(false);
        }

        this.StartCoroutine(this.coDoAni());
    }

    private IEnumerator coDoAni()
    {
        // Waits one frame before the coins appear.
        yield return null;

        SoundManager.instance.playSound("gold2");
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.playSound("gold2");

        for (int i = 0; i < goldList.Count; i++)
        {
            goldList[i].gameObject.SetActive(true);
            TweenPosition tween = TweenPosition.Begin(goldList[i], 0.2f, goldStartPos[i]);
            // Random.Range on ints excludes the upper bound, giving indexes 0 to 5, so
            // animationCurve needs at least six entries.
            tween.animationCurve = animationCurve[UnityEngine.Random.Range(0, 6)];
        }

        yield return new WaitForSeconds(0.3f);

        GameObject destGold = GameObject.Find("/GameManager/Asset/Gold");
        // The target is converted into the coins' parent space, where their local positions are
        // measured, so one local position serves all of them.
        Vector3 destPos = this.transform.InverseTransformPoint(destGold.transform.position);

        for (int i = 0; i < goldList.Count; i++)
        {
            TweenPosition tween = TweenPosition.Begin(goldList[i], 0.7f, destPos);
            tween.animationCurve = animationCurve[UnityEngine.Random.Range(0, 6)];
        }

        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.08f);
            SoundManager.instance.playSound("gold");
        }

        // Adding the two 0.08-second waits, about 0.86 seconds pass after the flight starts,
        // longer than the 0.7-second tween, before the coins are hidden.
        yield return new WaitForSeconds(0.7f);

        for (int i = 0; i < goldList.Count; i++)
        {
            goldList[i].SetActive(false);
        }
        
        // The coins are children of this object, so they are destroyed with it.
        GameObject.Destroy(this.gameObject);
    }
}
