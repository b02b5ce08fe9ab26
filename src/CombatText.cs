/*
 * Floating combat number. ShowCombatText registers it with CombatTextManager, picks colors from
 * the text type and the critical flag, formats the amount and starts it. Each Update then raises
 * it and fades its alpha over 0.7 seconds of game time. After that it unregisters from the manager
 * and destroys its own GameObject.
 */
using UnityEngine;

public class CombatText : MonoBehaviour {
    public tk2dTextMesh text;
    private Vector2 pos = new Vector2(0f, 0.3f);
    private float duration = 0.7f;
    private Color color1;
    private Color color2;
    private bool start;
    private CombatTextType ctt;
    public int index;
    private float sumTime;
    private bool isCri = false;
    private float prevValue;

    void Start(){
    }

    /// <summary>
    /// Normal hits are pinkish red and critical hits solid red, evades are white, and any other
    /// type is green.
    /// </summary>
    void SetColor() {
        if (this.ctt == CombatTextType.Normal) {
            if (this.isCri) {
                this.color1 = new Color(1, 0, 0);
                this.color2 = new Color(1, 0, 0);
            }
            else {
                this.color1 = new Color(254f / 255f, 0, 0);
                this.color2 = new Color(1f, 221f / 255f, 221f / 255f);
            }
        } else if (this.ctt == CombatTextType.Evade) {
            this.color1 = new Color(1f, 1f, 1f);
            this.color2 = new Color(1f, 1f, 1f);
        }
        else {
            this.color1 = new Color(0f, 249f / 255f, 84f / 255f);
            this.color2 = new Color(0f, 1f, 65f / 255f);
        }
    }

    void Update() {
        if (this.start == false) {
            return;
        }

        // midValue runs from 0 to 0.7 over the duration. The text moves up by the change since the
        // last frame rather than being set absolutely, so position changes made elsewhere in
        // between are kept. The alpha is taken from the previous frame's progress.
        if (this.sumTime < this.duration) {
            float midValue = Interpolate.Linear(0f, 0.7f, this.sumTime / this.duration);
            float colorValue = Interpolate.Linear(1, 0f, this.prevValue / 0.7f);
            this.sumTime += GameManager.GetDeltaTime();
            Vector2 pos = this.GetCurLocalPos();
            pos.y += (midValue - this.prevValue);
            this.transform.localPosition = pos;
            this.prevValue = midValue;
            this.color1.a = colorValue;
            this.color2.a = colorValue;
            text.color = this.color1;
            text.color2 = this.color2;
        }
        else {
            SingletonMono<CombatTextManager>.Instance.RemoveCombatText(this);
            DestroyObject(this.gameObject);
        }
    }

    public void ShowCombatText(long damage, bool isCritical, CombatTextType ctt) {
        this.ctt = ctt;
        this.isCri = isCritical;
        SingletonMono<CombatTextManager>.Instance.AddCombatText(this);
        this.SetColor();
        this.transform.localPosition = this.pos;
        string str = damage.ToString();
        // Checks run from smallest to largest so the largest matching suffix wins. Integer
        // division truncates, so 2,500,000 becomes 2m and 1,500 becomes 1k. Exactly 1000 stays
        // 1000 because each test is strictly greater.
        if (damage > 1000) {
            str = string.Format("{0}k", damage / 1000);
        }
        if (damage > 1000000) {
            str = string.Format("{0}m", damage / 1000000);
        }
        if (damage > 1000000000) {
            str = string.Format("{0}G", damage / 1000000000);
        }
        this.gameObject.SetActive(true);
        // Evades show miss and heals get a plus sign. The formatted amount is shown as is for all
        // other types.
        if (ctt == CombatTextType.Evade) {
            this.text.text = "miss";
        }
        else if (ctt == CombatTextType.Heal) {
            this.text.text = "+" + str;
        }
        else {
            this.text.text = str;
        }
        // Critical text is drawn at 1.3 times scale.
        if (isCri) {
            this.text.scale = new Vector3(1.3f, 1.3f);
        }

        this.start = true;
    }

    public Vector2 GetCurPos() {
        return this.transform.position;
    }

    public Vector2 GetCurLocalPos() {
        return this.transform.localPosition;
    }

    public void SetCurPos(Vector2 pos) {
        this.transform.localPosition = pos;
    }
}
