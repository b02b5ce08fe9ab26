using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A skill's effect object. A Direct bullet sits on its target (or rides it when parented there)
/// and lands at once; a FlyToGoal bullet flies from the attacker and lands on arrival. Landing deals
/// the damage or heal BulletManager resolved and splashes onto enemies within affectRange of the
/// target. Buffs and debuffs were applied by BulletManager, so they are only shown here. The object
/// removes itself after its time, or when its target dies if destroyWhenTargetDead is set.
/// </summary>
public class Bullet : MonoBehaviour
{
	BulletInfo bi;
	float sumTime;
	bool landed = false;

	const float FLY_SPEED = 6f;
	const float MAX_FLY_TIME = 5f;
	const float DEFAULT_LIFE_TIME = 1f;
	const float RETARGET_DISTANCE = 1.5f;

	public void SetBullet(BulletInfo bi)
	{
		this.bi = bi;

		if (bi.initScale.x != 0f || bi.initScale.y != 0f || bi.initScale.z != 0f)
			transform.localScale = bi.initScale;

		if (bi.bt == BulletType.FlyToGoal && bi.attacker != null)
			transform.position = bi.attacker.GetCurPos();
		else if (bi.parentTranform != null)
			transform.localPosition = bi.initPos;
		else if (bi.target != null)
			transform.position = bi.target.GetCurPos() + bi.initPos;

		SetRotate();
	}

	public Vector3 GetCurPos()
	{
		return transform.position;
	}

	void Update()
	{
		if (bi == null)
			return;

		// Nothing moves or lands without game time (paused battle).
		float deltaTime = GameManager.GetDeltaTime();
		if (deltaTime <= 0f)
			return;

		sumTime += deltaTime;

		if (bi.destroyWhenTargetDead && (bi.target == null || bi.target.IsDie()))
		{
			Destroy(gameObject);
			return;
		}

		if (bi.bt == BulletType.FlyToGoal)
		{
			Fly(deltaTime);
			return;
		}

		if (landed == false)
			Land();

		if (bi.realTimeRotate)
			SetRotate();

		if (sumTime >= GetLifeTime())
			Destroy(gameObject);
	}

	void Fly(float deltaTime)
	{
		if ((bi.target == null || bi.target.IsAlive() == false) && FindNextTarget() == false)
		{
			Destroy(gameObject);
			return;
		}

		Vector3 pos = transform.position;
		Vector3 goal = bi.target.GetCurPos();
		float distance = Vector2.Distance(pos, goal);
		float step = FLY_SPEED * deltaTime;
		if (distance <= step || sumTime >= MAX_FLY_TIME)
		{
			transform.position = goal;
			Land();
			Destroy(gameObject);
			return;
		}

		pos.x += (goal.x - pos.x) / distance * step;
		pos.y += (goal.y - pos.y) / distance * step;
		transform.position = pos;

		if (bi.realTimeRotate)
			SetRotate();
	}

	/// <summary>
	/// A shot whose target died on the way turns to the nearest enemy close by.
	/// </summary>
	bool FindNextTarget()
	{
		if (bi.attacker == null)
			return false;

		Unit next = SingletonMono<UnitManager>.Instance.GetInDistanceEnemy(bi.attacker, this, RETARGET_DISTANCE);
		if (next == null || next.IsAlive() == false)
			return false;

		bi.target = next;
		return true;
	}

	/// <summary>
	/// A heal skill, or any value aimed at the attacker's own side, heals. Splash uses
	/// inRangeTargetValue when set, otherwise the full value.
	/// </summary>
	void Land()
	{
		landed = true;

		if (bi.target == null || bi.value <= 0f)
			return;

		if (bi.valueType == SkillValueType.Buff || bi.valueType == SkillValueType.Debuff)
			return;

		bool isHeal = bi.valueType == SkillValueType.Heal || (bi.attacker != null && bi.attacker.unitTeam == bi.target.unitTeam);
		bi.target.OnBeHit(bi.attacker, Util.ToLong(bi.value), isHeal);

		if (isHeal || bi.affectRange <= 0f || bi.attacker == null)
			return;

		long splash = bi.inRangeTargetValue > 0 ? bi.inRangeTargetValue : Util.ToLong(bi.value);
		List<Unit> enemies = SingletonMono<UnitManager>.Instance.GetEnemyList(bi.attacker.unitAttribute);
		for (int i = 0; i < enemies.Count; i++)
		{
			Unit enemy = enemies[i];
			if (enemy == bi.target || enemy.IsAlive() == false)
				continue;

			// Util.Distance is squared.
			if (Util.Distance(bi.target, enemy) < bi.affectRange * bi.affectRange)
				enemy.OnBeHit(bi.attacker, splash, false);
		}
	}

	/// <summary>
	/// Shield and blind carry their duration in value instead of finishTime.
	/// </summary>
	float GetLifeTime()
	{
		if (bi.finishTime > 0f)
			return bi.finishTime;

		if (bi.valueType == SkillValueType.Buff || bi.valueType == SkillValueType.Debuff)
			return bi.value;

		return DEFAULT_LIFE_TIME;
	}

	/// <summary>
	/// A rotating effect points from the attacker to the target, offset by initAngle and turned by
	/// initAngleY; any other keeps initRotate.
	/// </summary>
	void SetRotate()
	{
		if (bi.canRotate && bi.target != null)
		{
			Vector3 from = bi.attacker != null ? bi.attacker.GetCurPos() : transform.position;
			Vector3 to = bi.target.GetCurPos();
			float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
			transform.localEulerAngles = new Vector3(bi.initRotate.x, bi.initAngleY, angle + bi.initAngle);
		}
		else
			transform.localEulerAngles = bi.initRotate;
	}
}
