/*
 * A daily jewel wheel popup. DoSpin pauses the battle, asks for user data to be saved and starts
 * coDoSpin, which picks the reward first and then turns the wheel along spinCurve for a duration
 * tied to that reward. The result is stored in the jewel field and shown on the reward button.
 * GetReward adds it, and Close resets the buttons and resumes the battle 0.3 seconds later; while
 * the popup object is active, Update keeps the battle paused.
 */
using System.Collections;
using UnityEngine;

public class SpinGame : SingletonMono<SpinGame>
{
	public AnimationCurve spinCurve;

	public GameObject spin;

	private bool startSpin;

	public UIButton btnSpin;

	public GameObject btnReward;

	public int jewel = 5;

	public UILabel amount;

	public UILabel rewardTitle;

	public UILabel spinTitle;

	private void Start()
	{
		spinTitle.text = Locale.Text("Spin!");
		rewardTitle.text = Locale.Text("Get Jewel:");
	}

	private void Update()
	{
		if (base.gameObject.activeSelf)
		{
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
		}
	}

	public void DoSpin()
	{
		// startSpin blocks a second spin until Close clears it.
		if (!startSpin)
		{
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
			Singleton<DataManager>.Instance.userData.SetNeedToSave();
			btnSpin.isEnabled = false;
			startSpin = true;
			StartCoroutine(coDoSpin());
		}
	}

	private IEnumerator coDoSpin()
	{
		float sumTime = 0f;
		// One random draw over cumulative ranges gives a 10% chance each of 40, 35, 30, 25 and 20,
		// a 20% chance each of 15 and 10, and in the last 10% the default of 5 is kept.
		float seed = Random.Range(0f, 1f);
		int index = 0;
		int jewel = 5;
		if (seed < 0.1f)
		{
			index = 1;
			jewel = 40;
		}
		else if (seed < 0.2f)
		{
			index = 7;
			jewel = 35;
		}
		else if (seed < 0.3f)
		{
			index = 11;
			jewel = 30;
		}
		else if (seed < 0.4f)
		{
			index = 5;
			jewel = 25;
		}
		else if (seed < 0.5f)
		{
			index = 14;
			jewel = 20;
		}
		else if (seed < 0.7f)
		{
			index = 9;
			jewel = 15;
		}
		else if (seed < 0.9f)
		{
			index = 3;
			jewel = 10;
		}
		// Each outcome has its own spin length so the curve stops at a different angle: index 7
		// runs 5.28 seconds, while index 0 gets a random 4.93 to 4.98 seconds instead.
		float duration = 5f + 0.04f * index;
		if (index == 0)
		{
			duration = Random.Range(4.93f, 4.98f);
		}
		while (true)
		{
			sumTime += Time.deltaTime;
			float progress = sumTime / duration;
			float val = spinCurve.Evaluate(progress);
			// The curve value is scaled to degrees, wrapped to 0..360 and then shifted into
			// -180..180 before it is applied as the z rotation.
			float angle = 360f * val / duration * 40f;
			angle %= 360f;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			if (sumTime < duration)
			{
				spin.transform.rotation = Quaternion.identity;
				spin.transform.eulerAngles = new Vector3(0f, 0f, angle);
			}
			else
			{
				// The payout is five times the value picked, so a 35 result pays 175 jewels.
				this.jewel = jewel * 5;
				btnReward.SetActive(true);
				btnSpin.gameObject.SetActive(false);
				amount.text = this.jewel.ToString();
				break;
			}
			yield return null;
		}
	}

	public void GetReward()
	{
		// Credits the stored amount with the DailyReward reason and closes the popup.
		Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, jewel, AssetGainReason.DailyReward);
		Close();
	}

	public void Close()
	{
		GameObject g = UnityEngine.GameObject.Find("/UI Root/Popup/PopupSpin/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(g, PopupAnimationType.Close, 0f);
		btnReward.SetActive(false);
		btnSpin.gameObject.SetActive(true);
		btnSpin.isEnabled = true;
		startSpin = false;
		// The battle resumes through Resume 0.3 seconds after closing.
		Invoke("Resume", 0.3f);
		SingletonMono<UIManager>.Instance.FinishedInitUI();
	}

	private void Resume()
	{
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
	}
}
