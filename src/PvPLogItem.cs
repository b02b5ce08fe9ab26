/*
 * Fills one row of the PvP history list from a PvPLogData and opens the opponent's profile on
 * click. The portrait is requested from WWWManager with this row as the target and comes back
 * through SetPortrait.
 */
using UnityEngine;
using LitJson;

public class PvPLogItem : MonoBehaviour {

    public UITexture portrait;
    public UILabel userName;
    public UILabel date;
    public UILabel winLose;

    public UILabel score;

    public PvPLogData data;

    private bool clicked;

    /// <summary>
    /// After a click, clicked is cleared on the next frame number divisible by 40, so further
    /// clicks are ignored for up to 40 frames.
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

    public void SetData(PvPLogData data) {
        this.data = data;

        userName.text = data.userName;

        if (data.result) {
            winLose.text = "W";
            // Score text is fixed: +5 on a win, -3 on a loss.
            score.text = "+5";
        } else {
            winLose.text = "L";
            score.text = "-3";
        }

        // Any pvpType other than PVP3, PVP5 or PVP8 keeps the Season Ladder label.
        string battleType = "Season Ladder";


        switch (data.pvpType) {
            case "PVP3":
                battleType = "PvP 3vs3";
            break;
            case "PVP5":
                battleType = "PvP 5vs5";
            break;
            case "PVP8":
                battleType = "PvP 8vs8";
            break;
        }

        date.text = string.Format("{0}({1})", battleType, data.date);


        SingletonMono<WWWManager>.Instance.GetImage(data.userPortrait, this);
    }

    public void SetPortrait(Texture2D texture) {
        portrait.mainTexture = texture;
    }

    public void OnClick() {
        if (!clicked) {
            clicked = true;
            SingletonMono<PopupUserInfo>.Instance.Show(data.userID, 8);
        }
    }
}
