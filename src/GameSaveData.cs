/*
 * Tracks one unit's skills: cooldown progress, the auto-cast choice, and display and cost texts
 * per level, plus small data holders for slots, inventory and store items. The caller drives
 * SkillDataInfo by calling UpdateCoolTime with each frame's delta. When the cooldown fills, the
 * skill becomes ready, may reserve itself for casting, and raises readySkillEvent. It stays ready
 * until UseSkill or ResetSkillCooltime clears it, and only then does the cooldown start to fill
 * again. UpdateSkillDetailInfo rebuilds the texts and upgrade cost from level and skill type, then
 * reloads the auto-cast choice saved in PlayerPrefs under the unit's ID.
 */
using UnityEngine;

/// <summary>
/// Raised with no arguments each time a skill's cooldown completes inside
/// SkillDataInfo.UpdateCoolTime.
/// </summary>
public delegate void ReadySkillEventHandler();

/// <summary>
/// Holds what a skill panel shows, plus sumCoolTime, the cooldown time built up so far; coolTime is
/// only the label text, not a number used in timing.
/// </summary>
public class SKillDetailInfo
{
    public string icon;
    public string title;
    public string valueText;
    public float value;
    public string coolTime;
    /// <summary>
    /// Adds up the deltaTime values passed to SkillDataInfo.UpdateCoolTime, and is set back to 0
    /// when the skill becomes ready or is reset.
    /// </summary>
    public float sumCoolTime;
    /// <summary>
    /// Upgrade cost from SkillDataInfo.GetAmount, worked out from the current level before any
    /// increase.
    /// </summary>
    public int needAmount;
    public string tooltipText;
    public string tooltipDesc;

    /// <summary>
    /// Clears only the built-up time; the owning SkillDataInfo.ResetSkillCooltime also clears the
    /// ready and reserved flags.
    /// </summary>
    public void ResetSkillCooltime()
    {
        this.sumCoolTime = 0f;
    }
}

public class SkillDataInfo
{
    /// <summary>
    /// Fired from UpdateCoolTime just after canUseSkill is set and readyTime is stamped, so
    /// handlers see the skill already marked ready.
    /// </summary>
    public event ReadySkillEventHandler readySkillEvent;

    public int level;
    public SkillType skillType;
    /// <summary>
    /// Starts true, but SetAutoCast overwrites it from PlayerPrefs on each UpdateSkillDetailInfo
    /// call once charData is set.
    /// </summary>
    public bool autoCast = true;
    /// <summary>
    /// Set true by UpdateCoolTime when the cooldown fills; while true, the cooldown stops building
    /// up and the remaining-time getters return 0.
    /// </summary>
    private bool canUseSkill = false;
    /// <summary>
    /// While true, UpdateCoolTime adds no time, so a reserved skill's cooldown waits until the
    /// reservation is cleared.
    /// </summary>
    public bool isReservedCasting;
    public SKillDetailInfo detailInfo = new SKillDetailInfo();
    /// <summary>
    /// A fraction, not a percent: UpdateCoolTime stores its coolTimeRate argument times 0.01, so 20
    /// becomes 0.2. It stays 0 until the first UpdateCoolTime call.
    /// </summary>
    private float coolTimeRate = 0f;
    /// <summary>
    /// Set to Util.Now() at the moment the skill becomes ready, and left unchanged until the next
    /// time it does.
    /// </summary>
    public string readyTime = string.Empty;
    /// <summary>
    /// Needed for the PlayerPrefs key; SetInverseAutoCast reads it without a null check, so
    /// SetCharData must come first.
    /// </summary>
    private CharacterData charData;

    /// <summary>
    /// Shortens the base cooldown by coolTimeRate. For a base of 10 and a rate of 0.2: 10 - 10 *
    /// 0.2 = 8 seconds.
    /// </summary>
    public float GetCoolTime()
    {
        return SkillManager.GetSkill(this.skillType).coolTime - SkillManager.GetSkill(this.skillType).coolTime * this.coolTimeRate;
    }

    /// <summary>
    /// Uses the base cooldown, not the shortened one. With a base of 10 and a rate of 0.2, the time
    /// jumps to 5 of 8, leaving 3 to fill.
    /// </summary>
    public void SetCoolTimeHalf()
    {
        this.detailInfo.sumCoolTime = SkillManager.GetSkill(this.skillType).coolTime / 2f;
    }

    /// <summary>
    /// Unlike UseSkill, this also zeroes the built-up time, so the cooldown starts over even if it
    /// was part filled.
    /// </summary>
    public void ResetSkillCooltime()
    {
        this.canUseSkill = false;
        this.SetReservedCasting(false);
        this.detailInfo.ResetSkillCooltime();
    }

    /// <summary>
    /// Clearing canUseSkill lets UpdateCoolTime build up time again. The time was already set to 0
    /// when the skill became ready, so a full cooldown follows.
    /// </summary>
    public void UseSkill()
    {
        this.canUseSkill = false;
        this.SetReservedCasting(false);
    }

    public bool CanUseSkill()
    {
        return this.canUseSkill;
    }

    public Skill GetSkill()
    {
        return SkillManager.GetSkill(this.skillType);
    }

    /// <summary>
    /// The tooltip only shows while battle is not paused, but the new choice is saved either way.
    /// </summary>
    public void SetInverseAutoCast()
    {
        this.autoCast = !this.autoCast;
        // The tooltip shows the state after the flip, so SkillAutoSet shows when auto-cast was
        // just turned on.
        if( !SingletonMono<GameManager>.Instance.IsPauseBattle() )
        {
            if( this.autoCast == true )
            {
                SingletonMono<GameTooltip>.Instance.Show( GameTooltipType.SkillAutoSet, string.Empty, 0f );
            }
            else
            {
                SingletonMono<GameTooltip>.Instance.Show( GameTooltipType.SkillAutoUnset, string.Empty, 0f );
            }
        }

        // Saves 0 for auto-cast on and 1 for off. The key is unitID plus the skill type, so it
        // stays the same across levels.
        PlayerPrefs.SetInt( this.charData.unitID + this.skillType.ToString(), this.autoCast == true ? 0 : 1 );
    }

    /// <summary>
    /// Returns 0 when ready. Otherwise, for a cooldown of 8 with 3 built up, it returns 5.
    /// </summary>
    public float GetRemainCoolTime()
    {
        if( this.canUseSkill == true )
            return 0;

        return this.GetCoolTime() - this.detailInfo.sumCoolTime;
    }

    /// <summary>
    /// Gives the share already filled, not the share left: 3 built up of 8 gives 0.375. It rises
    /// toward 1 and is 0 when ready.
    /// </summary>
    public float GetRemainCoolTimeRatio()
    {
        if( this.canUseSkill == true )
            return 0;

        return this.detailInfo.sumCoolTime / this.GetCoolTime();
    }

    /// <summary>
    /// Stores the rate before the early returns, so GetCoolTime and the remaining-time getters use
    /// the newest rate even while the skill is ready or reserved.
    /// </summary>
    public void UpdateCoolTime( float deltaTime, float coolTimeRate )
    {
        this.coolTimeRate = coolTimeRate * 0.01f;

        if( canUseSkill == true )
            return;

        if( this.isReservedCasting == true )
            return;

        // On the frame the time reaches the cooldown, no delta is added; that frame only switches
        // the skill to ready. With a cooldown of 8 and deltas of 1, the time hits 8 on the eighth
        // call and the ninth call makes it ready.
        if( this.detailInfo.sumCoolTime < this.GetCoolTime() )
        {
            this.detailInfo.sumCoolTime += deltaTime;
        }
        else
        {
            // Marks the skill ready even when auto-cast is off, so the caller can trigger it by
            // hand through CanUseSkill.
            this.canUseSkill = true;

            if( this.autoCast == true )
            {
                this.SetReservedCasting( true );
            }

            // Zeroed here so that after UseSkill the next cooldown starts from nothing.
            this.detailInfo.sumCoolTime = 0f;

            this.readyTime = Util.Now();

            if( this.readySkillEvent != null )
            {
                this.readySkillEvent.Invoke();
            }
        }
    }

    public void SetReservedCasting( bool reserved )
    {
        this.isReservedCasting = reserved;
    }

    /// <summary>
    /// Refreshes the texts and cost right away, so needAmount then shows the cost from the new
    /// level.
    /// </summary>
    public void IncreaseLevel()
    {
        this.level++;

        this.UpdateSkillDetailInfo();
    }

    /// <summary>
    /// Multiplies the cost in GetAmount. Some skill types set it to 2 in UpdateSkillDetailInfo; the
    /// others leave whatever value it already holds, which starts at 1.
    /// </summary>
    int factor = 1;
    /// <summary>
    /// Turns the 0-based stored level into the number shown, so level 0 shows as "lv1" and drives
    /// all value formulas as 1.
    /// </summary>
    int GetLevel()
    {
        return this.level + 1;
    }

    public void SetCharData( CharacterData charData )
    {
        this.charData = charData;
    }

    /// <summary>
    /// Reads the choice saved by SetInverseAutoCast. A missing key reads as 0 through
    /// PlayerPrefs.GetInt, so auto-cast defaults to on.
    /// </summary>
    void SetAutoCast()
    {
        if( this.charData == null )
            return;

        // GetInt gives 0 for a missing key, matching the value SetInverseAutoCast writes for on.
        if( PlayerPrefs.GetInt( this.charData.unitID + this.skillType.ToString() ) == 0 )
        {
            this.autoCast = true;
        }
        else
        {
            this.autoCast = false;
        }
    }

    /// <summary>
    /// Picks icon, title, value, value text, cost and tooltips by skill type. A type with no case
    /// keeps its old texts but still gets the cooldown label and auto-cast reload below.
    /// </summary>
    public void UpdateSkillDetailInfo()
    {
        switch( skillType )
        {
            // Every case calls GetLevel() and sets value before valueText, because the text is
            // built from value. At level 0 this case gives value 1 + 0.3 * 1 = 1.3, shown as about
            // +130%.
            case SkillType.BloodEffect1Flash:
                this.detailInfo.icon = "0045_swordstrike_64";
                this.detailInfo.title = Locale.Text( "Sword Strike" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.3f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                // Cost is taken from the stored level, not GetLevel(). At level 0 it is 500 *
                // factor, and at level 2 it is 2 * 100 * factor = 200 when factor is 1.
                this.detailInfo.needAmount = this.GetAmount( this.level );
                // The tooltip texts are fixed Korean strings that do not pass through Locale.Text,
                // unlike the title and value labels.
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.LightningExplosion:
                this.detailInfo.icon = "Ball Lightning 01";
                this.detailInfo.title = Locale.Text( "Lightning" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.3f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.HitEffect4Flash:
                this.detailInfo.icon = "0046_breakweapon_64";
                this.detailInfo.title = Locale.Text( "Smash" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.3f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.GroundImpact:
                this.detailInfo.icon = "Seismic Slam 01";
                this.detailInfo.title = Locale.Text( "Ground Impact" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                // Setting factor before GetAmount doubles this skill's cost, so level 0 costs 1000
                // and level 3 costs 600.
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 적 전체";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.Flare26:
                this.detailInfo.icon = "0075_human_howl_64";
                this.detailInfo.title = Locale.Text( "Provocation" ) + " lv" + GetLevel();
                // Rises only 0.01 per level. At level 0 the value is 1.01, and the text shows it
                // times 100, rounded up.
                this.detailInfo.value = 1f + 0.01f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Defence" ) + ": " + Locale.Text( "Defence" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 도발\r\n범위: 적 전체\r\n지속 시간: 10초";
                this.detailInfo.tooltipDesc = "설명: 지속 시간만큼 적을 도발하고 방어력이 증가.";
                break;
            case SkillType.LightningBolt:
                this.detailInfo.icon = "0070_lightning_64";
                this.detailInfo.title = Locale.Text( "Lightning" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.HeailngRitual:
                this.detailInfo.icon = "0044_holyhand_64";
                this.detailInfo.title = Locale.Text( "Team Heal" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Heal" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 힐\r\n범위: 아군 전체";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.Virtical17:
                this.detailInfo.icon = "0001_starfall_64";
                this.detailInfo.title = Locale.Text( "Starfall" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.BigFireBall:
                this.detailInfo.icon = "Meteor 01";
                this.detailInfo.title = Locale.Text( "Fireball" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.BlackHole:
                this.detailInfo.icon = "Eclipse";
                this.detailInfo.title = Locale.Text( "Blackhole" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.LightningFlash:
                this.detailInfo.icon = "Ball Lightning 01";
                this.detailInfo.title = Locale.Text( "Lightning Ball" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.DeathExplosion:
                this.detailInfo.icon = "Raise Undead";
                this.detailInfo.title = Locale.Text( "Corpse Explosion" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.Blind:
                this.detailInfo.icon = "Force Push 02";
                this.detailInfo.title = Locale.Text( "Blind" ) + " lv" + GetLevel();
                // A duration in seconds, not a multiplier: 3 + 0.05 * 1 = 3.05 at level 0, shown
                // with two decimals.
                this.detailInfo.value = 3f + 0.05f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Debuff" ) + ": " + Locale.Text( "Duration" ) + " +" + this.detailInfo.value.ToString( "N2" ) + " " + Locale.Text( "Sec" );
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 디버프\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = "설명: 지속 시간만큼 행동 불능 상태";
                break;
            case SkillType.ArcaneFlash:
                this.detailInfo.icon = "Ice Barrier";
                this.detailInfo.title = Locale.Text( "Magical Arrow" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.3f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Spell Power" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 마법 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.HolyDefenseBase:
                this.detailInfo.icon = "Coin_03";
                this.detailInfo.title = Locale.Text( "Holy Defense" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                // Shows the raw value through Util.ToString with a percent sign, without times
                // 100, unlike the damage cases.
                this.detailInfo.valueText = Locale.Text( "Team Damage Decrease" ) + " +" + Util.ToString(this.detailInfo.value) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 아군 전체";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.ShieldSphere:
                this.detailInfo.icon = "Divine Aura 02";
                this.detailInfo.title = Locale.Text( "Divine Shield" ) + " lv" + GetLevel();
                // The base is 5 seconds plus 0.03 per shown level, so 5.03 at level 0.
                this.detailInfo.value = 5f + 0.03f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Divine" ) + ": " + Locale.Text( "Duration" ) + " +" + Util.ToString(this.detailInfo.value) + " " + Locale.Text( "Sec" );
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = "설명: 데미지 80% 감소";
                break;
            case SkillType.Multishot:
                this.detailInfo.icon = "Multishot";
                this.detailInfo.title = Locale.Text( "Multishot" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 최대 적 3명 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.FireRain:
                this.detailInfo.icon = "Burning Arrow";
                this.detailInfo.title = Locale.Text( "Burning Arrow" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 1차 타겟의 범위";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.FireExplosion:
                this.detailInfo.icon = "Windshot";
                this.detailInfo.title = Locale.Text( "Explosion Arrow" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.3f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Damage" ) + ": " + Locale.Text( "Attack" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 일반 데미지\r\n범위: 단일 타겟";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.VisionBuff:
                this.detailInfo.icon = "Dispel";
                this.detailInfo.title = Locale.Text( "Critical Buff" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Buff" ) + ": " + Locale.Text( "Team Critical" ) + " +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 아군 전체\r\n지속 시간: 8초";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.RapidRecovery:
                this.detailInfo.icon = "offal2_64";
                this.detailInfo.title = Locale.Text( "Rapid Recovery" ) + " lv" + GetLevel();
                // A small fraction: 0.1 + 0.002 * 1 = 0.102 at level 0, shown as 10.2% with one
                // decimal.
                this.detailInfo.value = 0.1f + 0.002f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Heal" ) + ": " + Locale.Text( "Vitility" ) + " +" + ( this.detailInfo.value * 100f ).ToString("N1") + "%";
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 힐\r\n범위: 자신";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.AttackSpeedBuff:
                this.detailInfo.icon = "0032_demon_64";
                this.detailInfo.title = Locale.Text( "Attack Speed Buff" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Team Attack Speed" ) + ": +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 아군 전체\r\n지속 시간: 8초";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.RegenBuff:
                this.detailInfo.icon = "venomdrops_64";
                this.detailInfo.title = Locale.Text( "HP Regen Buff" ) + " lv" + GetLevel();
                this.detailInfo.value = 1f + 0.1f * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Team HP Regen" ) + ": +" + Mathf.CeilToInt(this.detailInfo.value * 100f) + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 아군 전체\r\n지속 시간: 15초";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.DefenceBuff:
                this.detailInfo.icon = "shield_charge_64";
                this.detailInfo.title = Locale.Text( "Defence Buff" ) + " lv" + GetLevel();
                // A flat amount, not a rate: 20 per shown level, so 20 at level 0 and 60 at level
                // 2.
                this.detailInfo.value = 20 * GetLevel();
                this.detailInfo.valueText = Locale.Text( "Team Defence" ) + ": +" + Mathf.CeilToInt(this.detailInfo.value);
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 버프\r\n범위: 아군 전체\r\n지속 시간: 15초";
                this.detailInfo.tooltipDesc = string.Empty;
                break;
            case SkillType.AttackDebuff:
                this.detailInfo.icon = "0031_undead_64";
                this.detailInfo.title = Locale.Text( "Weakness" ) + " lv" + GetLevel();
                // Stored as a negative value, so the text shows a minus sign: -(0.1 + 0.004 * 1) =
                // -0.104, shown as -10.4% at level 0.
                this.detailInfo.value = -(0.1f + 0.004f * GetLevel());
                this.detailInfo.valueText = Locale.Text( "Enemies Weakness" ) + ": " + ( this.detailInfo.value* 100f ).ToString("N1") + "%";
                this.factor = 2;
                this.detailInfo.needAmount = this.GetAmount( this.level );
                this.detailInfo.tooltipText = "종류: 디버프\r\n범위: 적 전체\r\n지속 시간: 10초";
                this.detailInfo.tooltipDesc = "설명: 지속 시간만큼 적 공격력 무력화";
                break;
        }

        // The label shows the base cooldown from SkillManager, without the coolTimeRate cut that
        // GetCoolTime applies.
        this.detailInfo.coolTime = Locale.Text( "Cool Time" ) + ": " + Util.ToString(SkillManager.GetSkill( this.skillType ).coolTime) + " " + Locale.Text( "Sec" );

        // Runs last so each refresh brings back the saved auto-cast choice. It does nothing until
        // SetCharData has been called.
        SetAutoCast();
    }

    /// <summary>
    /// Level 0 is a special case priced at 500 * factor; higher levels grow in a straight line, so
    /// level 1 (100 * factor) costs less than level 0.
    /// </summary>
    public int GetAmount( int level )
    {
        if( level == 0 )
        {
            return 500 * this.factor;
        }

        return level * 100 * this.factor;
    }
}

/// <summary>
/// Marks whether a slot is open and which unit is placed in it; the setters only assign the fields.
/// </summary>
public class SlotData
{
    public bool isOpen = false;
    public UnitID allocatedUnitID;

    public void SetAllocateUnitID( UnitID unitID )
    {
        this.allocatedUnitID = unitID;
    }

    public void SetOpen( bool isOpen )
    {
        this.isOpen = isOpen;
    }
}

/// <summary>
/// An inventory entry with an item, how many there are, and the slot index it sits in.
/// </summary>
public class GameInventoryData
{
    public ItemID itemID;
    public int count;
    public int slotIndex;
}

/// <summary>
/// Like GameInventoryData but with no slot index, for items held by a character.
/// </summary>
public class CharInventoryData
{
    public ItemID itemID;
    public int count;
}

/// <summary>
/// A bought store entry with its buff type; finishDate is kept as a string, and nothing here parses
/// it.
/// </summary>
public class StoreItem
{
    public int itemNo;
    public StoreBuffType itemBuffType;
    public string finishDate;
}
