/*
 * Turns skill hits into bullet GameObjects under a shared container, applying attacker-based
 * scaling or buffs first. CreateBullet is the entry point: it fixes the bullet's final value, then
 * either starts the bullet at once or parks it in a delay list. A coroutine started in Start walks
 * that list each frame using game delta time. StartBullet builds the object and hands the info to
 * a Bullet component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletManager : SingletonMono<BulletManager> {
    public GameObject bulletContainer;
    List<BulletInfo> hasStartDelayBulletList = new List<BulletInfo>();

    void Start()
    {
        StartCoroutine(coStartDelaySkillProcess());
    }
    
    void Update()
    {
    }

    /// <summary>
    /// Scales value by the attacker's stat: with factor Attack, attack 100 and value 1.5, the
    /// bullet carries 150. Buffs and debuffs are applied to the target here, at creation, even when
    /// the bullet itself is delayed.
    /// </summary>
    public void CreateBullet(BulletInfo bi)
    {
        if (bi.valueType == SkillValueType.Damage && bi.value > 0)
        {
            if (bi.factorValueType == FactorValueType.Attack)
                bi.value = bi.attacker.GetAttack(true) * bi.value;
            else if (bi.factorValueType == FactorValueType.Defence)
                bi.value = bi.attacker.GetDefence(true) * bi.value;
            else if (bi.factorValueType == FactorValueType.HP)
                bi.value = bi.attacker.maxHp * bi.value;
        }
        else if (bi.valueType == SkillValueType.Buff)
            bi.target.SetBuff(bi.factorValueType, bi.finishTime, bi.value);
        else if (bi.valueType == SkillValueType.Debuff)
            bi.target.SetBuff(bi.factorValueType, bi.finishTime, bi.value);
        else if (bi.valueType == SkillValueType.Heal)
            bi.value = bi.attacker.GetAttack(true) * bi.value;

        if (bi.startDelayTime > 0f)
            hasStartDelayBulletList.Add(bi);
        else
            StartBullet(bi);
    }

    /// <summary>
    /// On performance level 1 these two skill types produce no object at all; with no
    /// parentTranform the object goes under bulletContainer.
    /// </summary>
    void StartBullet(BulletInfo bi)
    {
        if (DataManager.performanceLevel == 1)
        {
            if (   bi.skillType == SkillType.HolyDefenseBase 
                || bi.skillType == SkillType.HelixHealing)
            {
                return;
            }
        }

        GameObject go = Util.CreateGameObject(bi.gpt, bi.skillType.ToString());
        if (bi.parentTranform != null)
            go.transform.parent = bi.parentTranform;
        else
            go.transform.parent = bulletContainer.transform;

        Bullet b = go.AddComponent<Bullet>();
        b.SetBullet(bi);
    }

    IEnumerator coStartDelaySkillProcess()
    {
        while(true)
        {
            yield return null;
            // Walks backwards so Remove does not shift entries not yet visited; a bullet starts on
            // the first frame its accumulated time has reached startDelayTime.
            int i = hasStartDelayBulletList.Count - 1;
            while(i >= 0)
            {
                BulletInfo bi = hasStartDelayBulletList[i];
                if (bi.sumTimeForStartDelay < bi.startDelayTime)
                    bi.sumTimeForStartDelay += GameManager.GetDeltaTime();
                else
                {
                    hasStartDelayBulletList.Remove(bi);
                    StartBullet(bi);
                }

                --i;
            }
        }
    }
}
