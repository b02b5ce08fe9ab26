/*
 * Fills one ranking row from a UserRankingData, tints its frame, and opens that user's profile on
 * click, throttled like the PvP log rows.
 */
using UnityEngine;

using LitJson;

public class RankingItem : MonoBehaviour {

    public UITexture portrait;
    public UILabel ranking;
    public UILabel userName;
    public UILabel rating;

    public UserRankingData userData;

    public UISprite frame;

    private bool clicked;

    /// <summary>
    /// clicked blocks OnClick until the next frame number divisible by 40.
    /// </summary>
    void Update() {
        //연속 클릭 방지
        if (!clicked) {
            return;
        }

        if (Time.frameCount % 40 == 0) {
            clicked = false;
        }
    }

    public void SetData(UserRankingData userData, PvPType pvpType, bool gloabl = false) {
        this.userData = userData;

        ranking.text = userData.ranking.ToString();
        userName.text = userData.userName;
        rating.text = userData.rating.ToString();

        // The player's own row is tinted first. The top-three tint needs rank 3 or better, the
        // global flag and Ladder mode, so rank 2 in a non-global list keeps its frame color.
        if (userData.userID == Singleton<DataManager>.Instance.userData.userID) {
            frame.color = new Color(0.38431373f, 1.0f, 0.9490196f); //파란색(롤)
        } else if (userData.ranking <= 3 && gloabl && pvpType == PvPType.Ladder) {
            //3등까지는 특별한 색상을 입혀서 표시한다.
            frame.color = new Color(1.0f, 0.9647059f, 0.47058824f); //노란색(롤)
        }
    }

    public void SetPortrait(Texture2D texture) {
        portrait.mainTexture = texture;
    }

    public void OnClick() {
        if (!clicked) {
            clicked = true;
            SingletonMono<PopupUserInfo>.Instance.Show(userData.userID, 8);
        }
    }
}
