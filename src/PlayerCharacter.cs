/*
 * Controls the player tank. Each frame it turns to the joystick angle plus the camera's angleX and
 * drives forward at 10 units per second. Two seconds after Awake, Set configures scene objects
 * found by name and starts half-second Invoke polls that reveal the boss and door, or send the
 * hostage running to the player, once the player is within 5 units of a marker. Hit refreshes the
 * health UI and, at zero HP, pauses the game and offers a revive through a rewarded ad, otherwise
 * opening TaskPanel. AttackRange collects the registered enemies within 30 units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PlayerCharacter : CharacterBase<TankData>
{
    public new Follow follow;
    public Joystack joystack;
    public Action fireEnd;
    public Action fireStart;

    GameObject boss;
    GameObject door;

    NavMeshAgent hostageNav;


    private void Awake()
    {
        // The FightPanel must already be registered with the panel manager when this component
        // wakes.
        joystack = Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().joystack;
        // Set runs two seconds later, not immediately.
        Invoke("Set", 2f);

    }
    private void Set()
    {

        SetCrystal();
        SetLeavePoint();
        if (GameObject.Find("Hostage") != null)
        {
            CheckHostagePoint();
        }
        // GameObject.Find skips inactive objects, so Boss and Door must be active when Set runs.
        // Once hidden they are reachable only through the fields.
        GameObject boss = GameObject.Find("Boss");
        if (boss != null)
        {
            this.boss = boss;
            boss.SetActive(false);
            CheckBossPoint();
        }
        if (GameObject.Find("PlayerWall") != null)
        {
            GameObject door = GameObject.Find("Door");
            if (door != null)
            {
                this.door = door;
                door.SetActive(false);
            }
        }
    }
    void CheckBossPoint()
    {
        GameObject point = GameObject.Find("BossPoint");
        if (point == null) { return; }
        // The poll stops once the marker is gone, and hiding the marker also removes it from later
        // Find calls.
        if (Vector3.Distance(point.transform.position, transform.position) < 5)
        {
            point.SetActive(false);
            boss.SetActive(true);
            if (door != null)
            {
                door.SetActive(true);
            }
        }
        else
        {
            Invoke("CheckBossPoint", 0.5f);
        }
    }
    void CheckHostagePoint()
    {
        GameObject point = GameObject.Find("HostagePoint");
        if (point == null) { return; }
        if (Vector3.Distance(point.transform.position, transform.position) < 5)
        {
            point.SetActive(false);
            ShowHostage();
        }
        else
        {
            Invoke("CheckHostagePoint", 0.5f);
        }
    }
    void ShowHostage()
    {

        GameObject go = GameObject.Find("Hostage");
        if (go == null) { return; }
        go.GetComponent<Animator>().Play("Run2");
        // The hostage gets its agent only when revealed, and runs at speed 11.
        hostageNav = go.AddComponent<NavMeshAgent>();
        hostageNav.baseOffset = 0;
        hostageNav.speed = 11;
        CheckHostage();
    }
    void CheckHostage()
    {
        // The destination is refreshed every half second to the player's current position until
        // the hostage is within 6 units, when it is hidden.
        if (Vector3.Distance(hostageNav.gameObject.transform.position, transform.position) < 6)
        {
            hostageNav.gameObject.SetActive(false);
        }
        else
        {
            hostageNav.destination = transform.position;
            Invoke("CheckHostage", 0.5f);

        }
    }
    void SetCrystal()
    {
        GameObject go = GameObject.Find("Crystal");
        if (go == null) { return; }
        Crystal crystal = go.GetComponent<Crystal>();
        if (crystal == null)
        {

            crystal = go.AddComponent<Crystal>();
        }
        // Both the Crystal and LeavePoint objects receive the FightPanel's guanka value, and the
        // component is added when the object lacks one.
        crystal.Set(Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka);
    }
    void SetLeavePoint()
    {

        GameObject go = GameObject.Find("LeavePoint");
        if (go == null) { return; }
        LeavePoint lp = go.GetComponent<LeavePoint>();
        if (lp == null)
        {

            lp = go.AddComponent<LeavePoint>();
        }
        lp.Set(Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka);
    }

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

    void Update()
    {
        // An angle of 0 is treated as no input.
        if (joystack.angle != 0)
        {
            float angle = joystack.angle;
            // Stick right (90) with a camera angleX of 45 turns the tank to 135°, so the stick
            // works relative to the camera.
            angle += Camera.main.GetComponent<Hotfix.SmoothFoolow3D>().angleX;

            transform.localRotation = Quaternion.Euler(Vector3.up * angle);
            // Translate defaults to local space, so the move follows the rotation just set.
            transform.Translate(Vector3.forward * Time.deltaTime * 10);
        }
    }
    public override void Hit(int damage)
    {
        base.Hit(damage);
        follow.InitRefresh();
        if (data.currentHP <= 0)
        {
            // A time scale of 0 pauses Update-driven motion. The dialog callback restores it for
            // either answer.
            Time.timeScale = 0;

            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "是否看广告复活？？", "确认", "取消", null).OnComplete(
                (b) =>
                {
                    Time.timeScale = 1;
                    if (b)
                    {
                        Model.IO.adManager.LoadRewardAd(() =>
                        {
                            // HP is restored only if the ad manager invokes this callback.
                            data.currentHP = data.hp;
                            follow.InitRefresh();
                        });

                    }
                    else
                    {
                        Hotfix.IO.audioManager.PlayAudio("kaihuo", true, Model.IO.audioSource);
                        Hotfix.IO.panelManager.OpenPanel(PanelType.TaskPanel).container.GetComponent<TaskPanel>().InitPanel(false, null);
                    }
                });

        }
    }

    public override void Attack()
    {
        base.Attack();
    }
    public EnemyCharacter[] AttackRange()
    {
        List<EnemyCharacter> enemys = new List<EnemyCharacter>();
        foreach (var item in Hotfix.IO.characterManager.enemyCharacters.Values)
        {
            // InverseTransformDirection keeps the length of the offset, so this is the world
            // distance compared against 30.
            if (transform.InverseTransformDirection(((EnemyCharacter)item).transform.position - transform.position).magnitude < 30)
            {
                enemys.Add((EnemyCharacter)item);
            }
        }
        return enemys.ToArray();
    }
}
