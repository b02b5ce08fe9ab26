/*
 * A skill slot icon that shows cooldown progress and queues its skill for casting. In normal mode
 * it listens to the skill's readySkillEvent and the static DeviceManager.longTouchEvent. It queues
 * manual skills on click and auto-cast skills when their cooldown ends, and a long touch on it
 * toggles auto-cast. A reserved copy, made with isReserved, is display-only and destroys itself
 * half a second after the skill can no longer be used.
 */
using System.Collections;
using UnityEngine;

public class SkillSlotButton : MonoBehaviour
{
	public UISprite iconBG;

	public UISprite icon;

	public UISprite iconReady;

	public UILabel autoTitle;

	public UILabel remainCooltime;

	public SkillDataInfo skillData;

	/// <summary>
	/// True for a queued copy, which takes no input, listens to no events and only waits to be
	/// removed.
	/// </summary>
	private bool isReserved;

	/// <summary>
	/// Set once the skill has been queued and cleared by OnReadySkillEvent, so an auto-cast skill
	/// is queued only once per ready cycle.
	/// </summary>
	private bool isAddReserved;

	/// <summary>
	/// Time built up since the last Update that did work, used for throttling.
	/// </summary>
	private float sumTime;

	/// <summary>
	/// Ensures DestroyThis is scheduled only once.
	/// </summary>
	private bool runDestroy;

	private IEnumerator ieReadySkill;

	private void Start()
	{
		Util.AddClickEventToUIManager(base.gameObject, "OnClickSkillSlot");
		remainCooltime.text = string.Empty;
	}

	private void Update()
	{
		if (skillData == null)
		{
			return;
		}
		// Unless performanceLevel is 3, the body runs only after 0.03 seconds have built up, about
		// 33 times a second; any time beyond that is dropped when sumTime resets.
		if (DataManager.performanceLevel != 3)
		{
			if (sumTime < 0.03f)
			{
				sumTime += Time.deltaTime;
				return;
			}
			sumTime = 0f;
		}
		if (isReserved)
		{
			// For a queued copy, the skill becoming unusable means it was cast, so the copy
			// removes itself after 0.5 seconds.
			if (!skillData.CanUseSkill() && !runDestroy)
			{
				runDestroy = true;
				Invoke("DestroyThis", 0.5f);
			}
		}
		else
		{
			if (!skillData.CanUseSkill())
			{
				icon.fillAmount = skillData.GetRemainCoolTimeRatio();
				// Remaining seconds are rounded up and clamped to 0..999, so 2.1 seconds left
				// shows 3.
				remainCooltime.text = Mathf.Clamp(Mathf.CeilToInt(skillData.GetRemainCoolTime()), 0, 999).ToString();
			}
			else
			{
				if (skillData.autoCast)
				{
					// Queues the auto-cast skill once; later frames skip this until
					// readySkillEvent resets the flag.
					if (!isAddReserved)
					{
						isAddReserved = true;
						SingletonMono<UIManager>.Instance.AddReservedCastingSkill(skillData);
					}
				}
				else if (skillData.isReservedCasting)
				{
					// A manual skill that is already queued shows an empty icon fill.
					icon.fillAmount = 0f;
				}
				else
				{
					icon.fillAmount = 1f;
					autoTitle.text = "Ready";
				}
				remainCooltime.text = string.Empty;
			}
			autoTitle.text = string.Empty;
			if (skillData.autoCast)
			{
				autoTitle.text = "Auto";
			}
		}
	}

	/// <summary>
	/// Scheduled by Update through Invoke; removes this copy and tells UIManager to refresh its
	/// reserved casting list.
	/// </summary>
	private void DestroyThis()
	{
		UnityEngine.Object.DestroyObject(base.gameObject);
		SingletonMono<UIManager>.Instance.UpdateReservedCastingSkill();
	}

	private void OnDestroy()
	{
		if (skillData != null)
		{
			skillData.readySkillEvent -= OnReadySkillEvent;
		}
		// longTouchEvent is static, so without this unsubscribe it would keep calling into a
		// destroyed slot.
		DeviceManager.longTouchEvent -= OnLongTouchEvent;
	}

	public void SetSkillData(SkillDataInfo data, bool isReserved = false)
	{
		this.isReserved = isReserved;
		if (skillData != null)
		{
			skillData.readySkillEvent -= OnReadySkillEvent;
		}
		skillData = data;
		remainCooltime.text = string.Empty;
		if (isReserved)
		{
			icon.fillAmount = 1f;
			autoTitle.text = string.Empty;
			remainCooltime.text = string.Empty;
			// A queued copy drops its drag and button components so it can't be dragged or
			// clicked, and it subscribes to no events.
			UnityEngine.Object.Destroy(base.gameObject.GetComponent<UIDragScrollView>());
			UnityEngine.Object.Destroy(base.gameObject.GetComponent<UIButton>());
		}
		else
		{
			// Removing before adding keeps repeated SetSkillData calls from adding the handler
			// twice.
			DeviceManager.longTouchEvent -= OnLongTouchEvent;
			DeviceManager.longTouchEvent += OnLongTouchEvent;
			skillData.readySkillEvent += OnReadySkillEvent;
		}
		UpdateItem();
	}

	private void OnLongTouchEvent(Vector2 touchPos)
	{
		// Every subscribed slot receives each long touch; only the slot whose collider contains
		// the touch point, converted to world space by the UI camera, toggles auto-cast. The null
		// check uses Unity's == to skip slots already destroyed.
		if (!isReserved && !(base.gameObject == null))
		{
			Camera uiCamera = SingletonMono<UIManager>.Instance.uiCamera.GetComponent<Camera>();
			BoxCollider slotCollider = base.gameObject.GetComponent<BoxCollider>();
			Vector2 worldPos = uiCamera.ScreenToWorldPoint(touchPos);
			if (slotCollider.bounds.Contains(worldPos))
			{
				skillData.SetInverseAutoCast();
			}
		}
	}

	private void OnReadySkillEvent()
	{
		isAddReserved = false;
		// Auto-cast skills get no ready animation; for manual skills any run still in progress is
		// stopped and the animation restarts.
		if (!skillData.autoCast)
		{
			if (ieReadySkill != null)
			{
				StopCoroutine(ieReadySkill);
			}
			ieReadySkill = coReadySkill();
			StartCoroutine(ieReadySkill);
		}
	}

	/// <summary>
	/// Over 0.4 seconds the ready overlay grows from scale 1 toward 1.4 and fades in from alpha 0
	/// to 1, then is reset to scale 1 and hidden; at 0.2 seconds it is at scale 1.2 and half alpha.
	/// </summary>
	private IEnumerator coReadySkill()
	{
		float sumTime = 0f;
		Color color = iconReady.color;
		iconReady.gameObject.SetActive(true);
		float duringTime = 0.4f;
		while (true)
		{
			yield return null;
			if (sumTime < duringTime)
			{
                sumTime += Time.deltaTime;
				iconReady.transform.localScale = new Vector3(1f + sumTime, 1f + sumTime, 1f);
				iconReady.color = new Color(color.r, color.g, color.b, sumTime / duringTime);
				continue;
			}
			iconReady.transform.localScale = new Vector3(1f, 1f, 1f);
			iconReady.color = iconReady.color;
			iconReady.gameObject.SetActive(false);
			break;
		}
	}

	public void UpdateItem()
	{
		iconBG.spriteName = skillData.detailInfo.icon;
		icon.spriteName = skillData.detailInfo.icon;
		iconReady.spriteName = skillData.detailInfo.icon;
	}

	public void OnClick()
	{
		if (!isReserved)
		{
			// Only a manual skill that is ready and not already queued is added, and
			// SetReservedCasting marks it so a repeat click does not queue it again.
			if (!skillData.autoCast && skillData.CanUseSkill() && !skillData.isReservedCasting)
			{
				isAddReserved = true;
				SingletonMono<UIManager>.Instance.AddReservedCastingSkill(skillData);
				skillData.SetReservedCasting(true);
			}
		}
	}
}
