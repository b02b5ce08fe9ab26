/*
 * Spawns, tracks and removes the battle units for stage and PvP play, and answers the targeting
 * queries units make about one another. Every unit comes from CreateUnit, which picks a component
 * by unit ID, places the unit by team and slot index, and records it in the shared units list and
 * in allyUnits or enemyUnits. All the other methods read those three lists. Update runs on each
 * unpaused frame: it checks the PvP result, or stage clear and game over, and then drives each
 * unit's DoUpdate. A stage clear starts coRespawn, which announces the clear, waits, heals allies
 * and builds a fresh enemy wave; the flags canCheckStageClear, stageCleared, canCheckGameOver and
 * beganPvP gate when these checks may fire again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  // List 사용을 위해서.

public class UnitManager : SingletonMono<UnitManager> 
{
    /// <summary>
    /// Boss pools read by GetRandomBoss: weakBossList1 below stage 50, weakBossList2 from 50 to 99,
    /// and bossList from 100 up. They are filled only in Start, so boss picks need Start to have
    /// run first.
    /// </summary>
    List<UnitID> weakBossList1 = new List<UnitID>();
    List<UnitID> weakBossList2 = new List<UnitID>();
    List<UnitID> bossList = new List<UnitID>();

    /// <summary>
    /// Seconds of unpaused PvP play. It is summed in Update and set back to zero on every unpaused
    /// non-PvP frame, so it measures only the current PvP stretch.
    /// </summary>
    public float sumTimeForPvP;

    /// <summary>
    /// Fills the three boss pools once. Because Add appends, a second call would duplicate entries
    /// and skew the random picks toward the repeated IDs.
    /// </summary>
    private void Start()
    {
        bossList.Add(UnitID.GLIDER);
        bossList.Add(UnitID.CLASHER);

        bossList.Add(UnitID.Greatmagef);
        bossList.Add(UnitID.Bowman);
        bossList.Add(UnitID.Armageddon);
        bossList.Add(UnitID.Blademaster);
        bossList.Add(UnitID.Burner);
        bossList.Add(UnitID.Enforcer);
        bossList.Add(UnitID.Fighter);
        bossList.Add(UnitID.Fire);
        bossList.Add(UnitID.Flameheart);
        bossList.Add(UnitID.Flare);
        bossList.Add(UnitID.Hurricane);
        bossList.Add(UnitID.Inferno);
        bossList.Add(UnitID.Sky);

        bossList.Add(UnitID.Ancientlich);
        bossList.Add(UnitID.Lich);
        bossList.Add(UnitID.General);
        bossList.Add(UnitID.Silvermage);
        bossList.Add(UnitID.Darksorcerer);
        bossList.Add(UnitID.Eldermage);
        bossList.Add(UnitID.Greatmage);

        weakBossList1.Add(UnitID.Wraith);
        weakBossList1.Add(UnitID.Spectre);
        weakBossList1.Add(UnitID.Ghast);
        weakBossList1.Add(UnitID.Ghost);
        weakBossList1.Add(UnitID.Yeti);

        weakBossList2.Add(UnitID.Mwarrior);
        weakBossList2.Add(UnitID.Mfighter);
        weakBossList2.Add(UnitID.Myrmidon);
        weakBossList2.Add(UnitID.Shyde);
    }

    private void Update()
    {
        // While paused, nothing advances: no PvP timer, no result checks and no unit updates.
        if (SingletonMono<GameManager>.Instance.isPauseBattle)
            return;

        // PvP frames judge only the PvP result. Stage frames run the stage-clear check before the
        // game-over check, so both can fire on the same frame.
        if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            sumTimeForPvP += Time.deltaTime;
            CheckPvPOver();
        }
        else
        {
            sumTimeForPvP = 0f;
            CheckStageClear();
            CheckGameOver();
        }
        
        // Units are updated after the checks, so a defeat or clear seen this frame is judged on
        // last frame's state. The first unit to ask CanSearchEnemy this frame may search.
        curSearchUnit = null;
        // The list holds both teams in creation order, so allies created before enemies also get
        // their DoUpdate first.
        for (int i = 0; i < units.Count; i++)
            units[i].DoUpdate();
    }

    /// <summary>
    /// Parent of every created unit's GameObject. It must be assigned before the first CreateUnit
    /// call.
    /// </summary>
    public GameObject unitContainer;
    /// <summary>
    /// Every unit of both teams, in creation order. A unit's unitIndex is this list's count at the
    /// moment it was created, not a stable position once units have been removed.
    /// </summary>
    public List<Unit> units = new List<Unit>();

    public List<Unit> allyUnits = new List<Unit>();
    public List<Unit> enemyUnits = new List<Unit>();

    /// <summary>
    /// Allies come from every filled character slot with no cap. The enemy wave is then decided as
    /// a whole list before any enemy is created.
    /// </summary>
    public void Init()
    {
        CreateAllyUnits();
        List<UnitID> enemys = GetToCreateEnemyList();
        for (int i = 0; i < enemys.Count; i++)
            CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);

        // Turned on only once enemies exist. With an empty enemy list, CheckStageClear would see
        // no living enemies and start a clear.
        canCheckStageClear = true;
    }
     /// <summary>
     /// Judges the PvP result only after coInitPvP has set beganPvP. Allies are tested first, so if
     /// both sides are wiped on the same frame, the enemy team wins. Clearing beganPvP makes sure
     /// the result is reported only once.
     /// </summary>
     void CheckPvPOver()
    {
        if (!beganPvP)
            return;

        if (CheckUnitsDead(allyUnits))
        {
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Enemy);
            beganPvP = false;
        }
        else if (CheckUnitsDead(enemyUnits))
        {
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Ally);
            beganPvP = false;
        }
    }

    /// <summary>
    /// Destroys every unit object, empties all three lists and clears the combat text. The progress
    /// flags and coroutine handles are left as they are.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < units.Count; i++)
        {
            // Uses the shared scratch field unit, not a local variable.
            unit = units[i];
            Destroy(unit.gameObject);
        }
        units.Clear();
        allyUnits.Clear();
        enemyUnits.Clear();

        SingletonMono<CombatTextManager>.Instance.Clear();
    }

    /// <summary>
    /// Stops a pending stage respawn. ieRespawn keeps its reference here, so CheckStageClear's
    /// ieRespawn == null test stays false until coRestart resets it.
    /// </summary>
    public void StopStageBattle()
    {
        if (ieRespawn != null)
            StopCoroutine(ieRespawn);
    }

    /// <summary>
    /// The NONE test in GetBoss depends only on the stage and the cleared count. The result is
    /// therefore the same on every call, even though a boss pick can be random.
    /// </summary>
    public bool IsBossStage()
    {
        if (GetBoss() != UnitID.NONE)
            return true;

        return false;
    }

    /// <summary>
    /// Non-boss stages return 1. Boss stages return 3 below stage 50 and 4 from 50 to 99. From 100
    /// up it grows with the logarithm base 1.3: stage 100 gives about 17.55 × 1.2 ≈ 21.1, and stage
    /// 200 gives about 20.2 × 1.2 ≈ 24.2.
    /// </summary>
    public float GetBossPower()
    {
        long stage = SingletonMono<GameManager>.Instance.GetCurrentStage();
        if (stage < 50)
        {
            if (IsBossStage())
                return 3f;
        }
        else if( stage < 100)
        {
            if (IsBossStage())
                return 4f;
        }
        else
        {
            if (IsBossStage())
                return Mathf.Log(stage, 1.3f) * 1.2f;
        }

        return 1f;
    }
    /// <summary>
    /// The first roll is sized for bossList and is replaced for the two lower tiers. Unity's
    /// integer Random.Range excludes its upper bound, so every index of the chosen pool can come
    /// up.
    /// </summary>
    UnitID GetRandomBoss()
    {
        int rand = Random.Range(0, bossList.Count);
        if(SingletonMono<GameManager>.Instance.stage < 50)
        {
            rand = Random.Range(0, weakBossList1.Count);
            return weakBossList1[rand];
        }
        else if (SingletonMono<GameManager>.Instance.stage < 100)
        {
            rand = Random.Range(0, weakBossList2.Count);
            return weakBossList2[rand];
        }
        else
        {
            return bossList[rand];
        }
    }
    /// <summary>
    /// The stage number picks the tier, and clearedStageCount picks whether this fight is a boss
    /// fight. Below stage 10, counts 4, 9, 14 give an Ogre. From 10 to 49, counts 9, 19, 29 give a
    /// random boss. From 50 to 99, counts 19, 39 do, and from 100 up, counts 29, 59 do. Any other
    /// count returns NONE.
    /// </summary>
    UnitID GetBoss()
    {
        long stage = SingletonMono<GameManager>.Instance.GetCurrentStage();
        int stageIndex = SingletonMono<GameManager>.Instance.clearedStageCount;
            
        if (stage < 10)
        {
            if (stageIndex % 5 == 4)
                return UnitID.Ogre;
        }
        else if (stage < 50)
        {
            if (stageIndex % 10 == 9)
                return GetRandomBoss();
        }
        else if (stage < 100)
        {
            if (stageIndex % 20 == 19)
                return GetRandomBoss();
        }
        else
        {
            if (stageIndex % 30 == 29)
            {
                return GetRandomBoss();
            }
        }

        return UnitID.NONE;
    }

    public void InitPvP()
    {
        // A stage respawn still in flight would otherwise keep spawning stage enemies into the PvP
        // field.
        if (ieRespawn != null)
            StopCoroutine(ieRespawn);

        StartCoroutine(coInitPvP());
    }

    /// <summary>
    /// Both sides are capped at the PvP type's maximum unit count. beganPvP is set only after a
    /// second half-second, so CheckPvPOver cannot judge before both teams are on the field.
    /// </summary>
    IEnumerator coInitPvP()
    {
        yield return new WaitForSeconds(0.5f);

        CreateAllyUnits(DataManager.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType));
        CreatePvPEnemys(DataManager.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType));

        yield return new WaitForSeconds(0.5f);

        beganPvP = true;
    }

    /// <summary>
    /// True only with at least two living enemies. For example, one survivor gives false.
    /// </summary>
    public bool CanPvPNow()
    {
        if (GetEnemyAliveCount() > 1)
            return true;

        return false;
    }

    /// <summary>
    /// Walks slots 0 to MAX_CHARACTER_SLOT − 1 and skips empty ones; a cap of −1 means no limit.
    /// With a cap of 3 and slots 0, 2, 4 and 5 filled, it creates 0, 2 and 4, then breaks at 5.
    /// Placement follows the creation order, not the slot number.
    /// </summary>
    void CreateAllyUnits(int maxCreateCount = - 1)
    {
        int count = 0;
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
        {
            SlotData slotData = DataManager.Instance.GetCharacterSlotData(i);
            if (slotData.allocatedUnitID != UnitID.NONE)
            {
                if (maxCreateCount != -1 && count >= maxCreateCount)
                    break;

                CreateUnit(slotData.allocatedUnitID, UnitAttribute.Ally, DataManager.Instance.GetCharacterData(slotData.allocatedUnitID).unitType);
                count++;
            }
        }
    }

    /// <summary>
    /// Mirrors CreateAllyUnits, but reads the opponent's slots and character data and creates the
    /// units on the enemy side.
    /// </summary>
    void CreatePvPEnemys(int maxCreateCount = -1)
    {
        int count = 0;
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
        {
            SlotData slotData = DataManager.Instance.GetOpponentSlotData(i);
            if (slotData.allocatedUnitID != UnitID.NONE)
            {
                if (maxCreateCount != -1 && count >= maxCreateCount)
                    break;

                CreateUnit(slotData.allocatedUnitID, UnitAttribute.Enemy, DataManager.Instance.GetOpponentCharacterData(slotData.allocatedUnitID).unitType);
                count++;
            }
        }
    }

    /// <summary>
    /// Builds the unit object at the origin under unitContainer and names it by ID plus the current
    /// unit count, such as "Knight3". IDs with a dedicated class get that component. All others
    /// fall through to a generic class chosen by the ID's numeric value.
    /// </summary>
    public Unit CreateUnit(UnitID unitID, UnitAttribute unitAttribute, UnitType unitType = UnitType.Dealer)
    {
        Unit unit = null;
        GameObject go = Util.CreateGameObject(GamePrefabType.Unit, string.Empty);
        go.transform.position = Vector3.zero;
        go.transform.parent = this.unitContainer.transform;
        go.name = unitID.ToString() + units.Count;

        if (unitID == UnitID.CLASHER)
            unit = go.AddComponent<Clasher>();
        
        else if (unitID == UnitID.GLIDER)
            unit = go.AddComponent<Glider>();

        // Range
        else if (unitID == UnitID.ARCHER)
            unit = go.AddComponent<Archer>();

        // Mage
        else if (unitID == UnitID.ADEPT)
            unit = go.AddComponent<Adept>();

        // ========== Melee ==========
        else if (unitID == UnitID.Direwolver)
            unit = go.AddComponent<Direwolver>();
        else if (unitID == UnitID.Impaler)
            unit = go.AddComponent<Impaler>();
        else if (unitID == UnitID.Knight)
            unit = go.AddComponent<Knight>();
        else if (unitID == UnitID.Pillager)
            unit = go.AddComponent<Pillager>();
        else if (unitID == UnitID.Rouser)
            unit = go.AddComponent<Rouser>();
        else if (unitID == UnitID.Spearman)
            unit = go.AddComponent<Spearman>();
        else if (unitID == UnitID.WolfRider)
            unit = go.AddComponent<WolfRider>();
        else if (unitID == UnitID.Armageddon)
            unit = go.AddComponent<Armageddon>();
        else if (unitID == UnitID.Blademaster)
            unit = go.AddComponent<Blademaster>();
        else if (unitID == UnitID.Burner)
            unit = go.AddComponent<Burner>();
        else if (unitID == UnitID.Enforcer)
            unit = go.AddComponent<Enforcer>();
        else if (unitID == UnitID.Fighter)
            unit = go.AddComponent<Fighter>();
        else if (unitID == UnitID.Fire)
            unit = go.AddComponent<Fire>();
        else if (unitID == UnitID.Flameheart)
            unit = go.AddComponent<Flameheart>();
        else if (unitID == UnitID.Flare)
            unit = go.AddComponent<Flare>();
        else if (unitID == UnitID.Hurricane)
            unit = go.AddComponent<Hurricane>();
        else if (unitID == UnitID.Inferno)
            unit = go.AddComponent<Inferno>();
        else if (unitID == UnitID.Sky)
            unit = go.AddComponent<Sky>();
        else if (unitID == UnitID.Warrior)
            unit = go.AddComponent<Warrior>();
        else if (unitID == UnitID.Peasant)
            unit = go.AddComponent<Peasant>();
        else if (unitID == UnitID.Sergeant)
            unit = go.AddComponent<Sergeant>();
        else if (unitID == UnitID.Whitemage)
            unit = go.AddComponent<Whitemage>();
        else if (unitID == UnitID.Steelclad)
            unit = go.AddComponent<Steelclad>();
        else if (unitID == UnitID.Thunderer)
            unit = go.AddComponent<Thunderer>();
        else if (unitID == UnitID.Thunderguard)
            unit = go.AddComponent<Thunderguard>();
        else if (unitID == UnitID.Sylph)
            unit = go.AddComponent<Sylph>();
        else if (unitID == UnitID.Sorceress)
            unit = go.AddComponent<Sorceress>();
        else if (unitID == UnitID.Shyde)
            unit = go.AddComponent<Shyde>();
        else if (unitID == UnitID.Shaman)
            unit = go.AddComponent<Shaman>();
        else if (unitID == UnitID.Marksman)
            unit = go.AddComponent<Marksman>();
        else if (unitID == UnitID.Highlord)
            unit = go.AddComponent<Highlord>();
        else if (unitID == UnitID.Hero)
            unit = go.AddComponent<Hero>();
        else if (unitID == UnitID.Enchantress)
            unit = go.AddComponent<Enchantress>();
        else if (unitID == UnitID.Elfmarshal)
            unit = go.AddComponent<Elfmarshal>();
        else if (unitID == UnitID.Elflord)
            unit = go.AddComponent<Elflord>();
        else if (unitID == UnitID.Druid)
            unit = go.AddComponent<Druid>();
        else if (unitID == UnitID.Champion)
            unit = go.AddComponent<Champion>();
        else if (unitID == UnitID.Captain)
            unit = go.AddComponent<Captain>();
        else if (unitID == UnitID.Avenger)
            unit = go.AddComponent<Avenger>();
        else if (unitID == UnitID.Fencer)
            unit = go.AddComponent<Fencer>();
        else if (unitID == UnitID.Archmagef)
            unit = go.AddComponent<Archmagef>();
        else if (unitID == UnitID.Bowman)
            unit = go.AddComponent<Bowman>();
        else if (unitID == UnitID.Elfranger)
            unit = go.AddComponent<Elfranger>();
        else if (unitID == UnitID.Greatmagef)
            unit = go.AddComponent<Greatmagef>();
        else if (unitID == UnitID.Master)
            unit = go.AddComponent<Master>();
        else if (unitID == UnitID.Necromancer)
            unit = go.AddComponent<Necromancer>();
        else if (unitID == UnitID.Ranger)
            unit = go.AddComponent<Ranger>();
        else if (unitID == UnitID.Redmage)
            unit = go.AddComponent<Redmage>();
        else if (unitID == UnitID.Spearmanx)
            unit = go.AddComponent<Spearmanx>();
        else if (unitID == UnitID.Whitecleric)
            unit = go.AddComponent<Whitecleric>();
        else
        {
            // Numeric ranges for IDs without their own class: 45–54 and 66–113 get Melee, 114–125
            // get Mage, 126–129 get Range, and anything else gets Melee. For example, a value of
            // 120 gets Mage. Only these generic units have unitID set here and are scaled to 0.85
            // in x and y.
            int start = 45;
            int end = 54;
            if ((int)unitID >= start && (int)unitID <= end)
            {
                unit = go.AddComponent<Melee>();
                unit.unitID = unitID;
                go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
            else if ((int)unitID >= 66 && (int)unitID <= 113)
            {
                unit = go.AddComponent<Melee>();
                unit.unitID = unitID;
                go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
            else if ((int)unitID >= 114 && (int)unitID <= 125)
            {
                unit = go.AddComponent<Mage>();
                unit.unitID = unitID;
                go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
            else if ((int)unitID >= 126 && (int)unitID <= 129)
            {
                unit = go.AddComponent<Range>();
                unit.unitID = unitID;
                go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
            else
            {
                unit = go.AddComponent<Melee>();
                unit.unitID = unitID;
                go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
        }

        
        // 플레이어 관련 세팅.
        // 유닛 타입 정하기.
        if (unitAttribute == UnitAttribute.Enemy)
        {
            // The slot index is that team's list count before the Add, so the third enemy created
            // is placed at index 2.
            unit.unitTeam = UnitTeam.Enemy;
            go.transform.position = GetUnitInitPosition(unit.unitTeam, enemyUnits.Count);
            enemyUnits.Add(unit);
        }
        else if (unitAttribute == UnitAttribute.Ally)
        {
            unit.unitTeam = UnitTeam.Ally;
            go.transform.position = GetUnitInitPosition(unit.unitTeam, allyUnits.Count);
            allyUnits.Add(unit);
        }
        // An attribute other than Enemy or Ally leaves the team unset and adds the unit only to
        // units, not to either team list.
        unit.unitType = unitType;
        
        unit.unitIndex = units.Count;

        // SetUnitAttribute and Init run while the unit is already in its team list but not yet in
        // units.
        unit.SetUnitAttribute(unitAttribute);
        unit.Init();
        this.units.Add(unit);

        return unit;
    }

    /// <summary>
    /// The formation is chosen from the planned spawn count in DataManager, not from the current
    /// list size. Three or fewer use three spots, and more use eight. Allies stand at negative x
    /// and enemies at positive x. For example, an ally count of 5 with index 3 gives (−1.35,
    /// 2.966257).
    /// </summary>
    public Vector3 GetUnitInitPosition(UnitTeam team, int index)
    {
        if (team == UnitTeam.Ally)
        {
            int count = DataManager.Instance.GetToSpawnAllyCount();
            // In PvP the count is capped at the mode's maximum, so a cap of 3 forces the
            // three-spot layout even when more slots are filled.
            if (SingletonMono<GameManager>.Instance.isPvPMode)
            {
                int max = DataManager.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType);
                if (count > max)
                    count = max;
            }

            if (count <= 3)
            {
                if (index == 0)
                    return new Vector3(-0.6025143f, 3.173773f, 0);
                else if (index == 1)
                    return new Vector3(-1.426208f, 2.673773f, 0);
                else if (index == 2)
                    return new Vector3(-1.436208f, 3.423773f, 0);
            }
            else
            {
                if (index == 0)
                    return new Vector3(-0.57f, 2.94f, 0);
                else if (index == 1)
                    return new Vector3(-0.6025143f, 2.38f, 0);
                else if (index == 2)
                    return new Vector3(-0.6025143f, 3.556257f, 0);
                else if (index == 3)
                    return new Vector3(-1.35f, 2.966257f, 0);
                else if (index == 4)
                    return new Vector3(-1.36f, 2.36f, 0);
                else if (index == 5)
                    return new Vector3(-1.32f, 3.6f, 0);
                else if (index == 6)
                    return new Vector3(-2.1f, 3.32f, 0);
                else if (index == 7)
                    return new Vector3(-2.1f, 2.68f, 0);
            }
        }
        else
        {
            int count = DataManager.Instance.GetToSpawnEnemyCount();   // 추가 보스 체크 이전에 계산해놓고 다시 추가에서 하기 때문
            if (SingletonMono<GameManager>.Instance.isPvPMode)
            {
                // PvP enemies are the opponent's units, so their planned count replaces the stage
                // enemy count.
                count = DataManager.Instance.GetToSpawnOppenentCount();
                int max = DataManager.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType);
                if (count > max)
                    count = max;
            }

            if (count <= 3)
            {
                if (index == 0)
                    return new Vector3(0.6257144f, 3.203773f, 0);
                else if (index == 1)
                    return new Vector3(1.48f, 2.72f, 0);
                else if (index == 2)
                    return new Vector3(1.47f, 3.61f, 0);
            }
            else
            {
                if (index == 0)
                    return new Vector3(0.6257144f, 3.203773f, 0);
                else if (index == 1)
                    return new Vector3(0.65f, 2.57f, 0);
                else if (index == 2)
                    return new Vector3(0.65f, 3.78f, 0);
                else if (index == 3)
                    return new Vector3(1.44f, 3.20f, 0);
                else if (index == 4)
                    return new Vector3(1.46f, 3.82f, 0);
                else if (index == 5)
                    return new Vector3(1.44f, 2.55f, 0);
                else if (index == 6)
                    return new Vector3(2.24f, 2.89f, 0);
                else if (index == 7)
                    return new Vector3(2.24f, 3.53f, 0);
            }
        }
        // Reached for an index the chosen layout lacks, such as index 3 with three or fewer units,
        // or any index of 8 or more.
        return Vector3.zero;
    }

    /// <summary>
    /// Halts each ally's attack routine and moves it to the formation spot for its current list
    /// index.
    /// </summary>
    public void Reposition()
    {
        for (int i = 0; i < allyUnits.Count; i++)
        {
            allyUnits[i].StopCoStartAttack();
            allyUnits[i].SetCurPos(GetUnitInitPosition(UnitTeam.Ally, i));
        }
    }

    /// <summary>
    /// canCheckStageClear is off until Init and during coRestart. stageCleared is true from
    /// DoClearStage until coRespawn ends or aborts, so a clear is started only once.
    /// </summary>
    bool canCheckStageClear = false;
    bool stageCleared = false;

    /// <summary>
    /// Set by coInitPvP once both teams exist, and cleared when a PvP result is reported.
    /// </summary>
    bool beganPvP = false;

    /// <summary>
    /// Requires every enemy to be down under both IsDead and the alive count. A clear starts only
    /// when no respawn or revive handle is held. UpdateUnitsData runs on the frame a clear starts,
    /// and on every frame the enemies are all down while a handle is still held.
    /// </summary>
    void CheckStageClear()
    {
        if (!canCheckStageClear)
            return;

        if (stageCleared)
            return;

        for (int i= 0; i < enemyUnits.Count; i++)
        {
            if (!enemyUnits[i].IsDead())
                return;
        }

        if (GetEnemyAliveCount() > 0)
            return;

        // 적들 잡히고 나서, HP회복 하고 나서 리스폰 처리 (무료 부활과의 순서 때문에)
        if (ieRespawn == null && ieRevive == null)
        {
            stageCleared = true;
            DoClearStage();
        }
            
        UpdateUnitsData();
    }

    /// <summary>
    /// Copies each ally's state into DataManager, then asks userData to update.
    /// </summary>
    public void UpdateUnitsData()
    {
        for (int i = 0; i < allyUnits.Count; i++)
            DataManager.Instance.UpdateUnitData(allyUnits[i]);

        DataManager.Instance.userData.UpdateData();
    }

    void DoClearStage()
    {
        // The enumerator is stored before it is started, so StopStageBattle and InitPvP can stop
        // it and CheckStageClear can see that one is pending.
        ieRespawn = coRespawn();
        StartCoroutine(ieRespawn);
    }

    /// <summary>
    /// Cleared when game over fires, so GameManager.GameOver is called only once. coRevive and
    /// coRestart turn it back on.
    /// </summary>
    bool canCheckGameOver = true;

    void CheckGameOver()
    {
        if (!canCheckGameOver)
            return;

        if (CheckUnitsDead(allyUnits))
        {
            canCheckGameOver = false;
            SingletonMono<GameManager>.Instance.GameOver();
        }
    }

    /// <summary>
    /// Returns true when no unit in checkUnits is alive. If the shared units list is empty, it
    /// returns false, so an empty battlefield never counts as a wipe. An empty checkUnits with
    /// other units present counts as all dead.
    /// </summary>
    bool CheckUnitsDead(List<Unit> checkUnits)
    {
        if (units.Count > 0)
        {
            bool allDead = true;
            for (int i = 0; i < checkUnits.Count; i++)
            {
                if (checkUnits[i].IsAlive())
                {
                    allDead = false;
                    break;
                }
            }
            return allDead;
        }
        return false;
    }

    /// <summary>
    /// Handle for the running stage respawn. coRespawn nulls it on each of its exits, and coRestart
    /// nulls it as well.
    /// </summary>
    IEnumerator ieRespawn = null;
    IEnumerator ieRevive = null;

    /// <summary>
    /// Starts coRevive without stopping any respawn in progress.
    /// </summary>
    public void ReviveAlly()
    {
        StartCoroutine(coRevive());
    }

    public void DoRestart()
    {
        StartCoroutine(coRestart());
    }

    /// <summary>
    /// Both checks are off while units are destroyed and rebuilt, so the briefly empty lists
    /// trigger neither a game over nor a clear. The flags and handles are reset only after the new
    /// enemies have had half a second, and then the UI is refreshed.
    /// </summary>
    IEnumerator coRestart()
    {
        canCheckGameOver = false;
        canCheckStageClear = false;

        yield return null;

        // RemoveUnit changes only units, so looping over the team list here stays valid; the team
        // lists are emptied right after each loop.
        for (int i = 0; i < enemyUnits.Count; i++)
            RemoveUnit(enemyUnits[i]);
        enemyUnits.Clear();

        for (int i = 0; i < allyUnits.Count; i++)
            RemoveUnit(allyUnits[i]);
        allyUnits.Clear();

        CreateAllyUnits();

        // 진짜 이상하다.. 살아난 유닛이 공중에 떠있는 경우가 종종 있다.
        yield return new WaitForSeconds(0.3f);

        List<UnitID> enemys = GetToCreateEnemyList();
        for (int i = 0; i < enemys.Count; i++)
            CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);

        yield return new WaitForSeconds(0.5f);

        canCheckGameOver = true;
        canCheckStageClear = true;
        stageCleared = false;
        ieRespawn = null;
        ieRevive = null;

        SingletonMono<UIManager>.Instance.UpdateCharacterButtons();
        SingletonMono<UIManager>.Instance.UpdateSkillSlot();
        SingletonMono<UIManager>.Instance.UpdateStatUpgradeButton();
        SingletonMono<UIManager>.Instance.InitCharacterSlotButton();
    }

    /// <summary>
    /// Each ally is revived at its formation spot and reloaded. Game-over checking resumes only a
    /// second later, so the revived units are up before the next check.
    /// </summary>
    IEnumerator coRevive()
    {
        // 부활 횟수가 있어서 간단한 부활..
        yield return new WaitForSeconds(1f);
        
        for (int i = 0; i < allyUnits.Count; i++)
        {
            allyUnits[i].DoRevive(GetUnitInitPosition(UnitTeam.Ally, i));
            allyUnits[i].SetUnitData();
        }

        yield return new WaitForSeconds(1f);

        canCheckGameOver = true;
    }

    /// <summary>
    /// Asks each ally to refresh its data, then updates the character popup.
    /// </summary>
    public void UpdateUnitData()
    {
        for (int i = 0; i < allyUnits.Count; i++)
            allyUnits[i].UpdateUnitData();

        SingletonMono<PopupCharacter>.Instance.UpdateData();
    }

    /// <summary>
    /// Draws IDs from start to end − 1 until one is not already in container, so a wave never
    /// repeats an ID. The loop ends only when an unused value remains, so a wave may hold at most
    /// end − start units. For example, (130, 136) allows six.
    /// </summary>
    UnitID GetRandomUnitID(int start, int end, List<UnitID> container)
    {
        UnitID unitID = UnitID.NONE;
        while (true)
        {
            unitID = (UnitID)Random.Range(start, end);
            bool exist = false;
            for (int i = 0; i < container.Count; i++)
            {
                if (container[i] == unitID)
                {
                    exist = true;
                    break;
                }
            }

            if (!exist)
                break;
        }
        return unitID;
    }

    /// <summary>
    /// 적이 생성되는 순서에 의해 레벨 설정이 되기 때문에 생성전에 리스트 할당을 한다.
    /// </summary>
    List<UnitID> GetToCreateEnemyList()
    {
        // A normal wave's size comes from GetToSpawnEnemyCount. Below stage 10 it draws IDs
        // 130–135, below stage 20 it draws 82–113, and otherwise it draws 4–129. A boss stage
        // yields only the boss.
        List<UnitID> ret = new List<UnitID>();
        
        if (GetBoss() == UnitID.NONE)
        {
            UnitID unitID = UnitID.NONE;
            for (int i = 0; i < DataManager.Instance.GetToSpawnEnemyCount(); i++)
            {
                if (SingletonMono<GameManager>.Instance.stage < 10)
                    unitID = GetRandomUnitID(130, 136, ret);
                else if(SingletonMono<GameManager>.Instance.stage < 20)
                    unitID = GetRandomUnitID(82, 114, ret);
                else
                    unitID = GetRandomUnitID(4, 130, ret);

                ret.Add(unitID);
            }
        }
        else
        {
            // This second GetBoss call rolls again above stage 10, so the boss added may differ
            // from the one the test saw; only the added one is used.
            ret.Add(GetBoss());    // 추가 보스에 의해 적 숫자가 조절 되기 때문에 이전에 리스트를 만들고 카운트를 계산해서 추가에서 카운트 체크..
        }

        return ret;
    }

    /// <summary>
    /// Takes the unit out of units only and destroys its GameObject. Callers must remove it from
    /// its team list themselves.
    /// </summary>
    void RemoveUnit(Unit unit)
    {
        units.Remove(unit);
        DestroyObject(unit.gameObject);
    }

    /// <summary>
    /// Gives up if an enemy is alive before or after the 4-second pause, and resets the handle and
    /// flag so a later clear can start again. Otherwise it heals allies and then builds the new
    /// wave.
    /// </summary>
    IEnumerator coRespawn()
    {
        if (GetEnemyAliveCount() > 0)
        {
            ieRespawn = null;
            stageCleared = false;
            yield break;
        }

        SingletonMono<GameManager>.Instance.ClearStage();

        yield return new WaitForSeconds(4f);

        if (GetEnemyAliveCount() > 0)
        {
            ieRespawn = null;
            stageCleared = false;
            yield break;
        }

        for (int i = 0; i < enemyUnits.Count; i++)
            RemoveUnit(enemyUnits[i]);
        enemyUnits.Clear();

        HealAllyForClearStage();

        List<UnitID> enemys = GetToCreateEnemyList();
        List<Unit> spawnUnits = new List<Unit>();
        for (int i = 0; i < enemys.Count; i++)
        {
            Unit unit = CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);
            // New enemies stay disabled while the wave is built. With 4 enemies, creation takes 4
            // × 0.05 s and the extra wait adds another 0.2 s before they are enabled one by one,
            // 0.1 s apart.
            unit.SetEnable(false);
            spawnUnits.Add(unit);

            SingletonMono<EffectManager>.Instance.CreateEffect(unit.GetCurPos(), "Explosion17");
            
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(spawnUnits.Count * 0.05f);

        for (int i = 0; i < spawnUnits.Count; i++)
        {
            spawnUnits[i].SetEnable(true);
            yield return new WaitForSeconds(0.1f);
        }

        ieRespawn = null;
        stageCleared = false;
    }

    /// <summary>
    /// The unit allowed to search on this frame. Update resets it before the unit loop.
    /// </summary>
    Unit curSearchUnit = null;

    /// <summary>
    /// Only the first caller on each frame gets true. Later callers, including that same unit
    /// asking again, get false until the next frame.
    /// </summary>
    public bool CanSearchEnemy(Unit unit)
    {
        if (curSearchUnit == null)
        {
            curSearchUnit = unit;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Builds a new list on each call by matching unitAttribute across all units.
    /// </summary>
    public List<Unit> GetUnitListByAttribute(UnitAttribute unitAttribute)
    {
        List<Unit> list = new List<Unit>();
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].unitAttribute == unitAttribute)
                list.Add(units[i]);
        }
        return list;
    }

    /// <summary>
    /// Scratch fields shared by several methods. Their values carry no meaning between calls.
    /// </summary>
    float distance;
    Unit unit;

    /// <summary>
    /// Skips the pivot itself, dead units and the other team. The distance test is strictly below
    /// range, so a unit at exactly range is left out.
    /// </summary>
    public List<Unit> GetInRangeSameTeamUnit(Unit pivotUnit, float range)
    {
        List<Unit> ret = new List<Unit>();
        for (int i = 0; i < units.Count; i++)
        {
            unit = units[i];

            if (unit == pivotUnit)
                continue;

            if (unit.IsDie())
                continue;

            if (unit.unitTeam != pivotUnit.unitTeam)
                continue;
            
            distance = Vector2.Distance(pivotUnit.GetCurPos(), unit.GetCurPos());
            if (distance < range)
                ret.Add(unit);
        }
        
        return ret;
    }

    /// <summary>
    /// 리스폰 되었기 때문에 계층이 유효하지 않은 적은 제외를 하는 리스트를 주는 것.
    /// </summary>
    public Unit GetNearestEnemy(Unit attacker, List<Unit> excludeEnemyList = null)
    {
        // This is the live team list itself, not a copy.
        List<Unit> enemyList = GetEnemyList(attacker.unitAttribute);  

        Unit ret = null;
        // The strict comparison keeps the first of several equally distant enemies. The result is
        // null if every enemy is excluded or dead.
        float minDistance = 9999999f;
        for (int i = 0; i < enemyList.Count; i++)
        {
            // 제외할 유닛 중 리스폰 된 적이 있으면 넘어가기..
            bool isContinue = false;
            if (excludeEnemyList != null)
            {
                for (int j = 0; j < excludeEnemyList.Count; j++)
                {
                    if (enemyList[i] == excludeEnemyList[j])
                    {
                        isContinue = true;
                        break;
                    }
                }
            }

            if (isContinue)
                continue;

            if (enemyList[i].IsAlive())
            {
                float distance = Util.Distance(attacker, enemyList[i]);
                if (minDistance > distance)
                {
                    minDistance = distance;
                    ret = enemyList[i];
                }
            }
        }

        return ret;
    }

    UnitAttribute GetEnemyAttribute(UnitAttribute attacker)
    {
        UnitAttribute enemyAttribute = UnitAttribute.Enemy;
        if (attacker == UnitAttribute.Enemy)
            enemyAttribute = UnitAttribute.Ally;

        return enemyAttribute;
    }

    /// <summary>
    /// 범위 내에서 가장 가까운 적을 찾아낸다.
    /// </summary>
    public Unit GetInDistanceEnemy(Unit attacker, Bullet bullet, float searchDistance)
    {
        // Filters by the Vector2 distance from the bullet's position, strictly under
        // searchDistance, keeping only living units. It then ranks the candidates by Util.Distance
        // and returns null if none qualify.
        List<Unit> enemyList = GetEnemyList(attacker.unitAttribute);

        List<Unit> candidate = new List<Unit>();

        for (int i = 0; i < enemyList.Count; i++)
        {
            float distance = Vector2.Distance(bullet.GetCurPos(), enemyList[i].GetCurPos());
            if (searchDistance > distance && enemyList[i].IsAlive())
                candidate.Add(enemyList[i]);
        }

        Unit result = null;
        float minDistance = 9999999f;
        for (int i = 0; i < candidate.Count; i++)
        {
            float distance = Util.Distance(bullet, candidate[i]);
            if (minDistance > distance)
            {
                minDistance = distance;
                result = candidate[i];
            }
        }

        return result;
    }

    /// <summary>
    /// 사거리 내에서 가장 가까운 적.
    /// </summary>
    public Unit GetNearestInAttackRangeEnemy(Unit attacker, List<Unit> excludeEnemyList = null)
    {
        // 대상이 있나..?
        if (attacker != null)
        {
            // No attack-range test is made here; the result is simply GetNearestEnemy's.
            Unit enemy = GetNearestEnemy(attacker, excludeEnemyList);
            return enemy;
        }
        return null;
    }


    /// <summary>
    /// An Enemy attacker gets allyUnits, and any other attribute gets enemyUnits.
    /// </summary>
    public List<Unit> GetEnemyList(UnitAttribute attacker)
    {
        UnitAttribute enemyAttribute = GetEnemyAttribute(attacker);
        if (enemyAttribute == UnitAttribute.Enemy)
            return enemyUnits;
        else
            return allyUnits;
    }

    /// <summary>
    /// An Enemy unit gets enemyUnits, and any other attribute gets allyUnits.
    /// </summary>
    public List<Unit> GetAllyList(UnitAttribute unit)
    {
        UnitAttribute enemyAttribute = GetEnemyAttribute(unit);
        if (enemyAttribute == UnitAttribute.Enemy)
            return allyUnits;
        else
            return enemyUnits;
    }

    /// <summary>
    /// Starting at 2 means any living teammate whose ratio is under 2 can be picked. With teammates
    /// at 80/100 and 30/60, the 0.5 one wins. The result is null if the searcher is dead or has no
    /// other living teammate.
    /// </summary>
    public Unit GetMinHPMyTeam(Unit searcher)
    {
        float hpRatio = 2f;
        Unit ret = null;
        for (int i = 0; i < units.Count; i++)
        {
            unit = units[i];
            if (unit.IsDie())
                continue;
            
            if (searcher == unit)
                continue;

            if (searcher.unitTeam != unit.unitTeam)
                continue;

            if (searcher.IsDie())
                continue;

            float curHPRatio = unit.GetCurHP() / (float)unit.maxHp;
            if (curHPRatio < hpRatio)
            {
                hpRatio = curHPRatio;
                ret = unit;
            }
        }
        return ret;
    }

    /// <summary>
    /// Passes 30 percent of maxHp to OnBeHit, with the unit as its own source and true as the third
    /// argument. For example, a maxHp of 500 gives 150. Dead allies are skipped.
    /// </summary>
    public void HealAllyForClearStage()
    {
        for (int i = 0; i < allyUnits.Count; i++)
        {
            unit = allyUnits[i];

            if (unit.IsDie())
                continue;
            
            unit.OnBeHit(unit, Util.ToLong(unit.maxHp * 0.3f), true);
        }
    }

    /// <summary>
    /// Classifies the first unit on that team with the given ID. If none is found, it returns
    /// Melee.
    /// </summary>
    public UnitClass GetUnitClass(UnitID ui, UnitTeam ut)
    {
        List<Unit> units;
        if (ut == UnitTeam.Ally)
            units = allyUnits;
        else
            units = enemyUnits;

        for (int i = 0; i < units.Count; i++)
        {
            unit = units[i];
            if (unit.unitID == ui)
            {
                if (unit is Melee)
                    return UnitClass.Melee;
                else if (unit is Range)
                    return UnitClass.Range;
                else
                    return UnitClass.Mage;
            }
        }
        return UnitClass.Melee;
    }

    /// <summary>
    /// A component that is neither Melee nor Range, nor derived from them, is reported as Mage.
    /// </summary>
    public static UnitClass GetUnitClass(Unit unit)
    {
        if (unit is Melee)
            return UnitClass.Melee;
        else if (unit is Range)
            return UnitClass.Range;
        else
            return UnitClass.Mage;
    }

    /// <summary>
    /// Used by CanPvPNow, CheckStageClear and coRespawn to decide whether the enemy side still
    /// stands.
    /// </summary>
    public int GetEnemyAliveCount()
    {
        int count = 0;
        for (int i = 0; i < enemyUnits.Count; i++)
        {
            if (enemyUnits[i].IsAlive())
                count++;
        }

        return count;
    }

    public int GetAllyAliveCount()
    {
        int count = 0;
        for (int i = 0; i < allyUnits.Count; i++)
        {
            if (allyUnits[i].IsAlive())
                count++;
        }

        return count;
    }

    /// <summary>
    /// Takes selected buttons in list order and returns the first ally whose ID matches that
    /// button's character data. Buttons without data are skipped, and the result is null when
    /// nothing matches.
    /// </summary>
    public Unit GetSelectedCharacter()
    {
        for (int i = 0; i < SingletonMono<UIManager>.Instance.characterButtons.Count; i++)
        {
            CharacterButton characterButton = SingletonMono<UIManager>.Instance.characterButtons[i];
            if (characterButton.isSelected)
            {
                for (int j = 0; j < allyUnits.Count; j++)
                {
                    unit = allyUnits[j];
                    
                    if (characterButton.GetCharacterData() == null)
                        continue;

                    if (unit.unitID == characterButton.GetCharacterData().unitID)
                        return unit;
                }
            }
        }

        return null;
    }
}
