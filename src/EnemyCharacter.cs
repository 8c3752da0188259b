/*
 * Drives one enemy tank with a state machine run from Update. RandomAction rolls between STAND,
 * CHECK and WALK by weight. EnemyDistanceCheck moves the enemy to CHASE or Attack when the player
 * comes close. CHASE and Attack either close in with the NavMeshAgent or turn to the player and
 * fire a randomly chosen skill, with Global.GetLongTime values at least 3 apart. Start adds the
 * agent, mounts a SkillBaili model and component plus possibly one random extra skill, finds the
 * player and the state label, and records the spawn point, all of which Update relies on. Hit
 * refreshes the follow UI, and at zero HP it spawns an effect and unregisters the enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyCharacter : CharacterBase<TankData>
{
    //巡逻半径,惊醒半径,防卫半径,追击半径,攻击距离,移动速度,旋转速度
    public float wanderRadius = 100, alertRadius = 50, defendRadius = 28, chaseRadius = 60, attackRange = 25, walkSpeed = 3, runSpeed = 6, turnSpeed = .1f;
    //休息 check 走 warn 追击 攻击 撤退
    public enum MonsterState { STAND, CHECK, WALK, WARN, CHASE, Attack, RETURN };
    /// <summary>
    /// Health UI object created in InitCharacter and refreshed on every Hit.
    /// </summary>
    public Follow follow;
    /// <summary>
    /// Resolved in Start from UserData.currentTank.id. Every distance check reads it.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// Spawn point recorded at the end of Start. A WALK roll heads back here when the enemy is more
    /// than 1 unit away.
    /// </summary>
    Vector3 initialPosition;
    public MonsterState currentState;
    /// <summary>
    /// Weights for STAND, CHECK and WALK out of 10000. The defaults give 10%, 40% and 50%.
    /// </summary>
    public float[] actionWeight = { 1000, 4000, 5000 };//万分比
    /// <summary>
    /// STAND waits actRestTime seconds from this value before rerolling, and CHECK waits 1 second.
    /// </summary>
    float lastActTime;//上一次行动的时间
    public float actRestTime = 3;
    float distanceToPlayer;
    float distanceToInitial;
    Quaternion targetRotation;
    bool is_Warned;
    bool is_Running;
    public float attacktime = 3;
    public bool canAttack;


    public float timer;


    /// <summary>
    /// Label added to the child "Canvas" in Start. Every Update case except WARN pushes the current
    /// state to it.
    /// </summary>
    EnemyStateText enemyStateText;
    /// <summary>
    /// Child "attackRange" marker. It is shown only in CHASE and Attack, scaled to the diameter, so
    /// attackRange 25 gives 50.
    /// </summary>
    public GameObject attackRangeGo;


    /// <summary>
    /// Starts with SkillMgr entry 1 and gains at most one more entry in Start. The Attack state
    /// picks one of these at random.
    /// </summary>
    List<Skill> skills;
    /// <summary>
    /// After the base setup, loads a "Follow" prefab under the GUI root and binds a Follow
    /// component to this enemy.
    /// </summary>
    public override void InitCharacter(TankData data)
    {
        base.InitCharacter(data);
        GameObject go = Model.IO.assetManager.LoadGameObject(
           "Follow",
           false,
           Model.IO.gui.transform,
           true,
           AssetType.Prefab);
        follow = go.AddComponent<Follow>();
        follow.InitBtn(this);
    }
    /// <summary>
    /// Added in Start. RandomAction and every moving state use it.
    /// </summary>
    NavMeshAgent nav;
    void Start()
    {
        nav = gameObject.AddComponent<NavMeshAgent>();
        nav.baseOffset = 0;
        // currentState starts as STAND, the enum's first value, so this begins a 1-second polling
        // loop. The loop sets the destination once when CHASE is seen, then stops rescheduling.
        CheckChase();
        // Tanks flagged isChase enter CHASE after one second whatever the distance, and the
        // chaseRadius cut-off in Update is skipped for them.
        if (data.isChase)
        {
            Invoke("FollowPlayer", 1);
        }

        skills = new List<Skill>();
        // The first skill, the "EquipEnemy/1" model mounted 3.4 units up, and the SkillBaili
        // component go together. The Attack case fires Baili through that component.
        skills.Add(SkillMgr.instance.skills[1]);
        GameObject bailiModel = Instantiate(Resources.Load<GameObject>("EquipEnemy/1"));
        bailiModel.transform.SetParent(transform);
        bailiModel.transform.localPosition = new Vector3(0, 3.4f, 0);
        bailiModel.transform.localScale = Vector3.one;
        gameObject.AddComponent<SkillBaili>();
        // UnityEngine.Random.Range with ints excludes the maximum, so this draws from 1 to Count.
        // If the drawn skill is Baili, no extra skill is added and the list keeps one entry.
        int random = UnityEngine.Random.Range(1, SkillMgr.instance.skills.Count + 1);
        if (SkillMgr.instance.skills[random].type != SkillType.Baili)
        {
            skills.Add(SkillMgr.instance.skills[random]);
            // The Attack state fetches these same components with GetComponent when it fires, so
            // each type added to skills needs its component here.
            switch (SkillMgr.instance.skills[random].type)
            {
                case SkillType.Huoyan:
                    gameObject.AddComponent<SkillFire>();
                    break;
                case SkillType.Shouliudan:
                    gameObject.AddComponent<SkillSLD>();
                    break;
                case SkillType.Chixu:
                    gameObject.AddComponent<SkillChixu>();
                    break;
                case SkillType.Jiqiang:

                    // Jiqiang also mounts the "EquipPlayer/2" model 3 units up and passes the
                    // skill damage and 2 to init. The Attack state's Jiqiang case calls nothing.
                    GameObject jiqiangge = Instantiate(Resources.Load<GameObject>("EquipPlayer/2"));
                    jiqiangge.transform.SetParent(transform);
                    jiqiangge.transform.localPosition = new Vector3(0, 3f, 0);
                    jiqiangge.transform.localScale = Vector3.one;

                    gameObject.AddComponent<SkillJiQiang>().init(SkillMgr.instance.skills[random].damage, 2);

                    break;
                case SkillType.Kongxi:
                    gameObject.AddComponent<SkillKongxi>();
                    break;
                case SkillType.Hudun:
                    gameObject.AddComponent<SkillHudun>();
                    break;

            }
        }
        // Transform.Find returns null when the child is absent, and reading gameObject from null
        // then throws.
        attackRangeGo = transform.Find("attackRange").gameObject;
        // The player must already be registered with CharacterManager under the current tank id
        // when this Start runs.
        player = Hotfix.IO.characterManager.GetPlayer(UserData.currentTank.id).gameObject;
        enemyStateText = transform.Find("Canvas").gameObject.AddComponent<EnemyStateText>();
        enemyStateText.player = player.transform;
        initialPosition = transform.position;
        //确保防卫半径，惊醒半径，攻击距离关系
        defendRadius = Mathf.Min(alertRadius, defendRadius);
        // The clamps keep attackRange ≤ defendRadius ≤ alertRadius and wanderRadius ≤ chaseRadius.
        // With the defaults, defend = min(50, 28) = 28, attack = min(28, 25) = 25 and wander =
        // min(60, 100) = 60.
        attackRange = Mathf.Min(defendRadius, attackRange);
        wanderRadius = Mathf.Min(chaseRadius, wanderRadius);
        RandomAction();
    }

    ///<summary>
    ///随机行动
    private void RandomAction()
    {
        // Restarts the rest timer that STAND and CHECK measure from.
        lastActTime = Time.time;
        //小于action[0]为休息，大于action[0]且小于action[0]+action[1]为巡逻
        //否则为返回坐标点
        float random = UnityEngine.Random.Range(0.0f, actionWeight[0] + actionWeight[1] + actionWeight[2]);
        // With the default weights the total is 10000. A roll of 800 gives STAND, 3000 gives CHECK
        // and 6000 gives WALK. The third test is a separate if, but the three ranges do not
        // overlap.
        if (random <= actionWeight[0])
        {
            currentState = MonsterState.STAND;
        }
        else if (actionWeight[0] < random && random <= actionWeight[0] + actionWeight[1])
        {
            currentState = MonsterState.CHECK;
        }
        if (actionWeight[0] + actionWeight[1] < random && random <= actionWeight[0] + actionWeight[1] + actionWeight[2])
        {
            //如果当前坐标点离出生点大于1，继续巡逻
            currentState = MonsterState.WALK;
            if (Vector3.Distance(transform.position, initialPosition) > 1)
            {
                nav.isStopped = false;
                nav.destination = initialPosition;
                // The WALK case gives up once Global.GetLongTime has moved more than 5 past this
                // value.
                walkBegin = Global.GetLongTime();
            }
            else
            {
                //随机移动
                int x = Global.Random(-5, 5);
                int z = Global.Random(-5, 5);
                nav.isStopped = false;
                nav.destination = new Vector3(x, 0, z) + transform.position;
                walkBegin = Global.GetLongTime();
            }
        }
    }

    /// <summary>
    /// Per-frame dispatch on currentState. WARN does nothing here, and RETURN has no case.
    /// </summary>
    void Update()
    {
        switch (currentState)
        {
            case MonsterState.STAND:
                attackRangeGo.SetActive(false);
                enemyStateText.SetState(currentState);
                if (Time.time - lastActTime > actRestTime)
                {
                    RandomAction();
                }
                // Runs every frame while resting, so a player who comes near interrupts the rest
                // at once.
                EnemyDistanceCheck();
                break;
            case MonsterState.CHECK:
                attackRangeGo.SetActive(false);
                enemyStateText.SetState(currentState);
                if (Time.time - lastActTime > 1)
                {
                    RandomAction();
                }
                EnemyDistanceCheck();
                break;
            case MonsterState.WALK:
                attackRangeGo.SetActive(false);
                enemyStateText.SetState(currentState);
                // True means the enemy has just switched to Attack. Otherwise the walk ends only
                // on the timeout, so an enemy that arrives early waits in place.
                if (EnemyDistanceCheck())
                {

                }
                else
                {
                    if (Global.GetLongTime() - walkBegin > 5)
                    {
                        nav.isStopped = true;
                        RandomAction();
                    }
                }
                break;
            case MonsterState.WARN:
                break;
            case MonsterState.CHASE:
                attackRangeGo.SetActive(true);
                attackRangeGo.transform.localScale = new Vector3(attackRange * 2, attackRange * 2, 1);
                enemyStateText.SetState(currentState);
                float dis = Vector3.Distance(player.transform.position, transform.position);
                // Without isChase, a player beyond chaseRadius (60 by default) ends the chase.
                // walkBegin keeps its older value, so the WALK timeout counts from the last
                // RandomAction.
                if (!data.isChase && dis > chaseRadius)
                {
                    //这里就是直接停止追踪了，防止他直接追到出生点然后原地打转
                    nav.isStopped = true;
                    currentState = MonsterState.WALK;
                }
                else
                {
                    if (dis > attackRange)
                    {
                        // FollowPlayer resets the destination every frame, so the agent tracks the
                        // moving player.
                        FollowPlayer();
                    }
                    else
                    {
                        nav.isStopped = true;
                        currentState = MonsterState.Attack;
                        // The Attack state fires only when at least 3 units have passed since
                        // attackBegin. Starting one unit back means the first shot comes at T+2
                        // instead of T+3 when the enemy arrives at T.
                        attackBegin = Global.GetLongTime() - 1;
                    }
                }
                break;
            case MonsterState.Attack:
                attackRangeGo.SetActive(true);
                attackRangeGo.transform.localScale = new Vector3(attackRange * 2, attackRange * 2, 1);
                enemyStateText.SetState(currentState);
                // The same range tests as CHASE, so a player who steps out of attackRange puts the
                // enemy back in CHASE.
                float dis2 = Vector3.Distance(player.transform.position, transform.position);

                if (!data.isChase && dis2 > chaseRadius)
                {
                    //这里就是直接停止追踪了，防止他直接追到出生点然后原地打转
                    nav.isStopped = true;
                    currentState = MonsterState.WALK;
                }
                else
                {
                    if (dis2 > attackRange)
                    {
                        FollowPlayer();
                    }
                    else
                    {
                        targetRotation = Quaternion.LookRotation(player.transform.position - transform.position, Vector3.up);
                        // Slerp by turnSpeed (0.1) each frame, so the turn rate depends on the
                        // frame rate.
                        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSpeed);
                        long now = Global.GetLongTime();
                        // return leaves Update entirely until the gap reaches 3.
                        if (now - attackBegin < 3) { return; }
                        attackBegin = now;
                        int pos = Global.Random(0, skills.Count - 1);

                        Skill s = skills[pos];
                        switch (s.type)
                        {
                            case SkillType.Baili:
                                // Damage is data.attack plus the skill's damage for every firing
                                // skill. Hudun instead shows a shield with the skill's cd and
                                // defense.
                                GetComponent<SkillBaili>().Fire((player.transform.position - transform.position).normalized, 0, data.attack + s.damage, 2);
                                break;
                            case SkillType.Huoyan:
                                GetComponent<SkillFire>().Fire(s.radius, data.attack + s.damage, true, player.transform);
                                break;
                            case SkillType.Shouliudan:
                                GetComponent<SkillSLD>().Fire(player.transform.position, data.attack + s.damage, true);
                                break;
                            case SkillType.Chixu:
                                GetComponent<SkillChixu>().Fire(player.transform.position, data.attack + s.damage, true);
                                break;
                            case SkillType.Jiqiang:
                                break;
                            case SkillType.Kongxi:
                                GetComponent<SkillKongxi>().Fire(player.transform.position, data.attack + s.damage);
                                break;
                            case SkillType.Hudun:
                                GetComponent<SkillHudun>().Show(s.cd, true, this, s.defense);
                                break;
                        }
                    }
                    // This break leaves the switch after the in-range branch. The outer break
                    // covers the chase-ended branch.
                    break;
                }
                break;
        }
    }

    void CheckChase()
    {
        if (currentState == MonsterState.CHASE)
        {
            nav.destination = player.transform.position;
        }
        else
        {
            Invoke("CheckChase", 1);
        }
    }
    /// <summary>
    /// Forces CHASE and restarts the agent, so it also pulls the enemy out of Attack when the
    /// player moves away.
    /// </summary>
    void FollowPlayer()
    {
        currentState = MonsterState.CHASE;
        nav.isStopped = false;
        nav.destination = player.transform.position;
        // 注意这里要从攻击状态切换到追击状态否则的话就会出现放下大招的任然选择攻击
    }

    /// <summary>
    /// 怪物距离检查，检查与玩家是否距离小于防卫，攻击距离。转入对应状态
    /// </summary>
    bool EnemyDistanceCheck()
    {
        // With the defaults, a distance of 20 enters Attack and returns true, 27 enters CHASE and
        // returns false, and 40 leaves the state unchanged. Entering Attack here does not stop the
        // agent or reset attackBegin.
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
            Debug.Log("Battle");
            return true;
        }
        else if (distanceToPlayer < defendRadius)
        {
            FollowPlayer();
        }
        return false;
    }
    /// <summary>
    /// 警戒状态下的怪物距离检查，检查与玩家是否距离小于防卫，攻击距离。转入对应状态，离玩家大于警戒范围下次随机行动
    /// </summary>
    void WarningCheck()
    {
        // After Start's clamps defendRadius ≤ alertRadius, so at most one of the two branches
        // runs. For example, 20 gives CHASE, 55 rerolls and 40 changes nothing.
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        if (distanceToPlayer < defendRadius)
        {
            is_Warned = false;
            currentState = MonsterState.CHASE;
        }

        if (distanceToPlayer > alertRadius)
        {
            is_Warned = false;
            RandomAction();
        }
    }
    //巡逻状态下的怪物距离检查，检查与玩家是否距离小于防卫，攻击距离。转入对应状态
    void WanderRadiusCheck()
    {
        // The tests run in order, nearest first. Straying beyond wanderRadius only sets
        // targetRotation toward home; the rotation is not applied here.
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
            Debug.Log("Battle");
        }
        else if (distanceToPlayer < defendRadius)
        {
            currentState = MonsterState.CHASE;
        }
        else if (distanceToPlayer < alertRadius)
        {
            currentState = MonsterState.WARN;
        }
        if (distanceToInitial > wanderRadius)
        {
            targetRotation = Quaternion.LookRotation(initialPosition - transform.position, Vector3.up);
        }
    }

    //攻击范围内的怪物距离检查，检查与玩家是否距离小于防卫，攻击距离大于防卫小于警戒 转入追逐状态，大于警戒则转入警戒状态
    void AttackRadiusCheck()
    {
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
        }
        else if (distanceToPlayer < defendRadius)
        {
            currentState = MonsterState.CHASE;
        }
        else if (distanceToPlayer < alertRadius)
        {
            currentState = MonsterState.WARN;
        }

    }
    //追击状态下的怪物距离检查，检查与玩家是否距离小于攻击距离。怪物离初始坐标大于 追惊坐标转入返回，转入对应状态
    void ChaseRadiusCheck()
    {
        // The second test overrides the first. A player 20 away while the enemy is 70 from spawn
        // gives RETURN, not Attack.
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
        }
        if (distanceToInitial > chaseRadius || distanceToPlayer > alertRadius)
        {
            currentState = MonsterState.RETURN;
        }
    }
    //返回状态下的怪物坐标检查，离初始坐标小于0.5转入休息
    void ReturnCheck()
    {
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        // Within 0.5 units of the spawn point the enemy rolls a new action.
        if (distanceToInitial < 0.5f)
        {
            is_Running = false;
            RandomAction();
        }
    }

    /// <summary>
    /// Both hold Global.GetLongTime values: the start of the current walk and the last shot.
    /// </summary>
    long walkBegin;
    long attackBegin;

    /// <summary>
    /// After base.Hit, refreshes the health UI. At currentHP ≤ 0 it places the "hedan2" effect at
    /// this position, then unregisters and destroys the enemy through CharacterManager.
    /// </summary>
    public override void Hit(int damage)
    {
        base.Hit(damage);
        follow.InitRefresh();
        if (data.currentHP <= 0)
        {
            Hotfix.IO.audioManager.PlayAudio("kaihuo", true, Model.IO.audioSource);
            GameObject go = Model.IO.assetManager.LoadGameObject("hedan2",
                                  false,
                                  true,
                                  AssetType.Prefab);
            go.transform.position = gameObject.transform.position;
            Hotfix.IO.characterManager.RemoveEnemy(data.id);
        }
    }
}
