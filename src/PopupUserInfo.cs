/*
 * Shows a user profile popup. Show sets the panel depths, disables the action buttons and opens
 * the popup. For an empty userID it fills at once from the local user's data; for any other ID it
 * asks WWWManager to fetch that user, and the public SetUserData(UserData) takes the fetched data
 * and requests the portrait image. The private SetUserData builds the rune and character rows, and
 * coSetData then fills rankings, titles and badges over a series of short delays. Close stops that
 * coroutine, clears every row and label, and returns focus to an open message popup.
 */
using UnityEngine;
using System.Collections;

public class PopupUserInfo : SingletonMono<PopupUserInfo>
{
	public static event CloseEventHandler closePopupEvent;

	public UIPanel panel;
	public UIPanel[] childPanel;

	public UITexture portrait;
	public UILabel userName;
	public UILabel battleScore;
	public UILabel battlePower;

	public UISprite lastSeasonBadge;

	public UILabel[] rating;
	public UILabel[] ranking;
	public UILabel[] grade;

	public UISprite[] badge;
	public UISprite[] frame1;
	public UISprite[] frame2;
	public UILabel[] title;

	public UIGrid grid;

	public UIButton inviteGuild;
	public UIButton requestFriend;
	public UIButton report;

	public UILabel inviteGuildLabel;
	public UILabel requestFriendLabel;
	public UILabel reportLabel;

	public UILabel maxClear;
	public UILabel dropRate;

	public UIGrid runeGrid;
	public UILabel emptyRuneSlot;

	public UserData userData;

	public bool isShow;

	public void Show(string userID = "", int depth = 8)
	{
		panel.depth = depth;

		for (int i = 0; i < childPanel.Length; i++)
		{
            // Child panels sit one depth above the main panel. For example, depth 8 puts the
            // children at 9.
            childPanel[i].depth = depth + 1;
        }

		inviteGuild.isEnabled = false;
		requestFriend.isEnabled  = false;
		report.isEnabled  = false;

		inviteGuildLabel.text = Locale.Text("Invite Guild");
		requestFriendLabel.text = Locale.Text("Request Friend");
		reportLabel.text = Locale.Text("Report");
		emptyRuneSlot.gameObject.SetActive(true);

		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUserInfo/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
		// Focus is applied 0.4 seconds after the open animation starts.
		Invoke( "SetFocus", 0.4f );
		
		// An empty ID means the player's own profile, so it uses local data and the ally portrait
		// without a network request.
		if( userID == string.Empty )
		{
			userData = Singleton<DataManager>.Instance.userData;
			portrait.mainTexture = SingletonMono<UIManager>.Instance.portraitAlly.mainTexture;
			SetUserData();
			isShow = true;
		}else
		{
			SingletonMono<WWWManager>.Instance.GetUserData( userID, true );
		}
	}

	public void DoFocus()
	{
		Invoke( "SetFocus", 0.4f );
	}

	void SetFocus()
	{
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		Util.SetLayer( GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer( GameObject.Find("/UI Root/Popup/PopupUserInfo/Popup").transform, LayerType.Popup);

		SingletonMono<GameManager>.Instance.SetPausePlayBattle( true );
	}

	public void Close()
	{
		isShow = false;
		// Stops coSetData so it cannot write rankings or badges into labels that are being cleared
		// below.
		StopAllCoroutines();
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUserInfo/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);

		if( closePopupEvent != null )
		{
			closePopupEvent();
		}



		if( SingletonMono<PopupMessageRead>.Instance.isShow )
		{
			SingletonMono<PopupMessageRead>.Instance.DoFocus();
		}

        SingletonMono<PopupUserCharacter>.Instance.Close();
        SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

        ClearCharacterList();
		portrait.mainTexture = null;
		userName.text = string.Empty;
		battleScore.text = string.Empty;
		battlePower.text = string.Empty;

		// The four ranking labels are put back to a fixed position and font size. This and the
		// next loop index the arrays 0 to 3, so each array needs at least four entries.
		for (int i = 0; i < 4; i++) {
			ranking[i].transform.localPosition = new Vector3(96.98f, 0.19f, 0f);
			ranking[i].fontSize = 35;
		}
		for (int i = 0; i < 4; i++)
		{
			badge[i].gameObject.SetActive(false);
			rating[i].text = string.Empty;
			ranking[i].text = string.Empty;
			grade[i].text = string.Empty;
		}
	}

	public void SetUserData(UserData userData)
	{
		// The portrait request passes this popup as its target. The rows are built at once without
		// waiting for the image.
		this.userData = userData;
		SingletonMono<WWWManager>.Instance.GetImage(userData.userPortrait, this);
		SetUserData();
		isShow = true;
	}

	private void SetUserData()
	{
		// A profile opened over another one replaces its rows.
		ClearCharacterList();
		maxClear.text = string.Format(Locale.Text("Max Clear Stage: {0}"), string.Format("{0:n0}", userData.GetRealMaxClearStage()));

		dropRate.text = string.Format( Locale.Text("Drop Rate: [00FF00]Rare({0}%)[-] [FF00FF]Epic({1}%)[-] [FF0000]Legend({2}%)[-]"), 
		                               userData.GetDropRateString( ItemQuality.Rare ),
		                               userData.GetDropRateString( ItemQuality.Epic ),
		                               userData.GetDropRateString( ItemQuality.Legend ) );
        
        // noRunes stays true only when the user has no runes, which keeps the empty-rune notice
        // visible and skips the closing slot.
        bool noRunes = true;
        for (int i = 0; i < userData.gameRuneInventoryDataList.Count; i++)
        {
            noRunes = false;
            GameObject runeObject = Util.CreateGameObject(GamePrefabType.UI, "RuneSlot");
            runeObject.transform.parent = runeGrid.transform;
            runeObject.transform.localScale = new Vector3(1f, 1f, 1f);
            runeObject.transform.localPosition = Vector3.zero;
            runeObject.name = "RuneItem" + i;
            runeObject.layer = (int)LayerType.Popup;

            RuneItemSlot runeItemSlot = runeObject.GetComponent<RuneItemSlot>();
            runeItemSlot.SetItem(userData.gameRuneInventoryDataList[i], true);
            runeGrid.Reposition();
        }

        if (!noRunes)
        {
            emptyRuneSlot.gameObject.SetActive(false);       
            
            GameObject runeObject = Util.CreateGameObject(GamePrefabType.UI, "RuneSlotLast");
            runeObject.transform.parent = runeGrid.transform;
            runeObject.transform.localScale = new Vector3(1f, 1f, 1f);
            runeObject.transform.localPosition = Vector3.zero;
            runeObject.name = "RuneSlotLast";
            runeObject.layer = (int)LayerType.Popup;
        }
        // A final Reposition also runs when there are no runes, so the grid is laid out for the
        // empty case too.
        runeGrid.Reposition();

		for( int i = 0; i < userData.characterDataList.Count; i++)
		{
            GameObject itemObject = Util.CreateGameObject(GamePrefabType.UI, "UserCharacterItem");
            itemObject.transform.parent = grid.transform;
			itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
			itemObject.transform.localPosition = Vector3.zero;
			itemObject.name = "Item" + i;
            itemObject.layer = (int)LayerType.Popup;

            UserCharacterItem userCharacterItem = itemObject.GetComponent<UserCharacterItem>();
			userCharacterItem.SetData( userData.characterDataList[i] );
			grid.Reposition();
		}

		userName.text = userData.userName;
		battleScore.text = string.Format( Locale.Text("Total Record: {0}/{1}  Win Rate: {2}%"), userData.GetTotalWin(), userData.GetTotalLoose(), userData.GetTotalWinRate());
		battlePower.text = string.Format( Locale.Text("Team Battle Power: {0:n0}"), userData.GetTotalBattlePower() );

		// Rankings, ratings, titles and badges are not set here; the coroutine fills them after a
		// 0.3 second delay.
		StartCoroutine(coSetData());
	}

	private IEnumerator coSetData()
	{
		// The four slots are, in order: season ladder, PvP 8vs8, PvP 5vs5 and PvP 3vs3. The
		// labels, ratings, grades and badges all use that same index order.
		yield return new WaitForSeconds(0.3f);
		ranking[0].text = userData.SeasonLadderRanking.ToString();
		ranking[1].text = userData.PvP8Ranking.ToString();
		ranking[2].text = userData.PvP5Ranking.ToString();
		ranking[3].text = userData.PvP3Ranking.ToString();
		
		rating[0].text = userData.SeasonLadderRating.ToString();
		rating[1].text = userData.PvP8Rating.ToString();
		rating[2].text = userData.PvP5Rating.ToString();
		rating[3].text = userData.PvP3Rating.ToString();
		
		SetGrade(userData.SeasonLadderRanking, grade[0]);
		SetGrade(userData.PvP8Ranking, grade[1]);
		SetGrade(userData.PvP5Ranking, grade[2]);
		SetGrade(userData.PvP3Ranking, grade[3]);
		
		yield return new WaitForSeconds(0.01f);
		for (int i = 0; i < 4; i++) {
			frame1[i].spriteName = "rank1";
			frame2[i].spriteName = "rank2";
			yield return new WaitForSeconds(0.01f);
		}
		
		title[0].text = "Season";
		title[1].text = "PvP 8vs8";
		title[2].text = "PvP 5vs5";
		title[3].text = "PvP 3vs3";
		
		yield return new WaitForSeconds(0.3f);
		SetBadge(userData.LastSeasonLadderRanking, lastSeasonBadge);
		yield return new WaitForSeconds(0.01f);
		SetBadge(userData.SeasonLadderRanking, badge[0]);
		yield return new WaitForSeconds(0.01f);
		SetBadge(userData.PvP8Ranking, badge[1]);
		yield return new WaitForSeconds(0.01f);
		SetBadge(userData.PvP5Ranking, badge[2]);
		yield return new WaitForSeconds(0.01f);
		SetBadge(userData.PvP3Ranking, badge[3]);
		
		yield return new WaitForSeconds(0.1f);
		// Refreshes the root panel, then refreshes each badge's parent panel and turns that parent
		// object off and on again.
		UIPanel panel = GameObject.Find("/UI Root/Popup/PopupUserInfo").GetComponent<UIPanel>();
		panel.Refresh();
		for(int i = 0; i < 4; i++)
		{
			panel = badge[i].transform.parent.GetComponent<UIPanel>();
			panel.Refresh();
			badge[i].transform.parent.gameObject.SetActive(false);
			badge[i].transform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Picks an ordinal suffix from the exact rank only. 1, 2 and 3 get st, nd and rd; every other
	/// number gets th, so 21 shows th.
	/// </summary>
	private void SetGrade(int ranking, UILabel label)
	{
		if (ranking == 1) { label.text = "st";
		} else if (ranking == 2) { label.text = "nd";
		} else if (ranking == 3) { label.text = "rd";
		} else { label.text = "th" ; }
	}

	private void SetBadge(int ranking, UISprite sprite)
	{
		sprite.gameObject.SetActive(true);
		sprite.spriteName = GetBadge(ranking);
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Ranks map to sprites by bands: up to 3 gets mark 01, 4 to 10 gets 02, and so on in steps of
	/// ten up to 50 (06); anything above 50 gets 10. A rank of 0 or below falls in the first band.
	/// </summary>
	private string GetBadge(int ranking)
	{
		if (ranking <= 3)
		{ return "HUD_FameMark_01";
		} else if (ranking <= 10)
		{ return "HUD_FameMark_02";
		} else if (ranking <= 20)
		{ return "HUD_FameMark_03";
		} else if (ranking <= 30)
		{ return "HUD_FameMark_04";
		} else if (ranking <= 40)
		{ return "HUD_FameMark_05";
		} else if (ranking <= 50)
		{ return "HUD_FameMark_06";
		} else
		{ return "HUD_FameMark_10"; }
	}
	
	public void SetPortrait(Texture2D texture)
	{
		portrait.mainTexture = texture;
	}

	public void ClearCharacterList()
	{
		Util.DestroyChild( grid.transform );
		Util.DestroyChild( runeGrid.transform );
	}

	/// <summary>
	/// On the player's own profile this opens the message box. On anyone else's it opens a new
	/// message addressed to that user.
	/// </summary>
	public void OnClickMessage()
	{
		if (userData.userID == Singleton<DataManager>.Instance.userData.userID) {
			SingletonMono<PopupMessageBox>.Instance.Show();
		} else {
			SingletonMono<PopupMessageSend>.Instance.Show(userData.userID);
		}
	}
}
