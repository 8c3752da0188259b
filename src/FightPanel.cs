/*
 * Runs one battle level. Start reads the saved difficulty and the current level's data, spawns the
 * player and enemies, lists the objectives and starts timed checks. CheckBoss, CheckDefendTime,
 * AddChaseEnemy, CheckTime and CheckLeavePoint each reschedule themselves by name through Invoke,
 * so they are polling loops sharing this component's pending-Invoke queue. ShowWin, the time-out
 * branch of CheckTime and the confirmed return button all call CancelInvoke, which stops every
 * loop at once. CountStar fills the parallel starList and textList that ShowWin passes to the task
 * panel.
 */
using Hotfix;
using Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;




public class FightPanel : MonoBehaviour
{
    /// <summary>
    /// Parallel to textList: entry i tells whether the objective named by textList[i] was met;
    /// CountStar rebuilds both.
    /// </summary>
    private List<bool> starList = new List<bool>();
    private List<string> textList = new List<string>();
    
    private Transform taskList;
    public Guanka guanka;
    /// <summary>
    /// Seconds elapsed in the timed objective; CheckTime counts it up from 0 towards guanka.timeS.
    /// </summary>
    private int guankaTime;
    private Text timeTaskText;

    public Joystack joystack;
    public PlayerCharacter player;
    public Hotfix.SmoothFoolow3D sm;

    //疯狂进攻
    private GameObject defendBack;
    private Text defendTime;
    /// <summary>
    /// Remaining defence seconds; set to 130 in Start and lowered once per second by
    /// CheckDefendTime.
    /// </summary>
    private int defendTimeNum;

    //摧毁
    private GameObject boss;

    //人质
    private GameObject hostage;

    /// <summary>
    /// Next enemy id, starting at 1 and shared by every spawn so enemy names stay distinct within a
    /// battle.
    /// </summary>
    private int tankId;
    /// <summary>
    /// Index of the tank group AddChaseEnemy spawns from next, wrapping back to 0.
    /// </summary>
    private int pointId;
    public Button miniMapButton;
    public Button setBtn;
    
    private void Awake()
    {
        // The object returned for this effect prefab is deactivated straight away, so it is not
        // visible in the scene.
        Model.IO.assetManager.LoadGameObject("tanke_baozha", false, true, AssetType.Prefab_Effect).SetActive(false);
        joystack = GameUtil.AddChildComponent<Joystack>(gameObject, "Joy");
        miniMapButton = GameUtil.GetChildComponent<Button>(gameObject, "miniMapButton");
        miniMapButton.onClick.AddListener(() =>
        {
            Hotfix.IO.panelManager.OpenPanel(PanelType.MiniMapPanel);
        });
        setBtn = GameUtil.GetChildComponent<Button>(gameObject, "SetBtn");
        setBtn.onClick.AddListener(() =>
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "确定要返回游戏吗",
               "确认", "取消", null).OnComplete((bool b) =>
               {
                   if(b)
                   {
                       // Stops every pending polling loop before the scene changes, so none of
                       // them fires a win or spawns enemies during loading.
                       CancelInvoke();

                       Model.IO.loadsceneManager.StartLoadScene("Login", () =>
                       {
                           // Runs after the Login scene loads: empties both character lists and
                           // closes the battle panels around opening the main panel.
                           Hotfix.IO.characterManager.playerCharacters.Clear();
                           Hotfix.IO.characterManager.enemyCharacters.Clear();
                           Hotfix.IO.panelManager.ClearPanel(PanelType.TaskPanel);
                           Hotfix.IO.panelManager.ClearPanel(PanelType.FightPanel);
                           Hotfix.IO.panelManager.ClearPanel(PanelType.SkillPanel);
                           Hotfix.IO.panelManager.OpenPanel(PanelType.MainPanel);
                           Hotfix.IO.panelManager.ClearPanel(PanelType.MiniMapPanel);
                       });
                   }
               });
        });

        defendBack = transform.Find("DefendBack").gameObject;
        defendTime = defendBack.transform.Find("Text").GetComponent<Text>();

        defendBack.SetActive(false);
        // GameObject.Find only finds an active object named Hostage; CountStar reads its
        // activeSelf for hostage levels, so such levels need it present here.
        hostage = GameObject.Find("Hostage");
    }

    // Start is called before the first frame update
    void Start()
    {
        // The string comes from MainPanel.OnFightBtn, which stores the last character of the
        // chosen toggle's name; int.Parse throws if it is not a number.
        string s = Global.LoadData("difficult");
        Hotfix.IO.guankaMgr.Init(int.Parse(s));

        guanka = Hotfix.IO.guankaMgr.guankas[UserData.currentLevel];

        // Restores the chosen tank to full health before the player is created from it.
        UserData.currentTank.currentHP = UserData.currentTank.hp;
        player = Hotfix.IO.characterManager.CreatePlayer(UserData.currentTank, guanka.start);
        sm = Camera.main.gameObject.AddComponent<SmoothFoolow3D>();
        sm.target = player.transform;
        tankId = 1;
        // Defence levels spawn one chase wave immediately and start a 130 second countdown instead
        // of placing the fixed enemy groups.
        if (guanka.defend > 0)
        {
            
            AddChaseEnemy();
            defendTimeNum = 130;
            defendBack.SetActive(true);
            CheckDefendTime();
        }
        else
        {
            
            for (int i = 0; i < guanka.tanks.Count; i++)
            {
                GuankaTank guankaTank = guanka.tanks[i];
                // Each group places count enemies around its point; the int overload of
                // Random.Range excludes its upper bound, so each offset runs from -5 to 4.
                for (int j = 1; j <= guankaTank.count; j++)
                {
                    TankData data = new TankData(tankId, guankaTank.tank.name, guankaTank.tank.hp,
                        guankaTank.tank.currentHP, guankaTank.tank.attack, guankaTank.tank.bulletDamage, guankaTank.tank.def, guankaTank.tank.speed);
                    EnemyCharacter ec = Hotfix.IO.characterManager.CreateEnemy(data, guankaTank.point + new Vector3(Random.Range(-5, 5), 0f, Random.Range(-5, 5)));
                    ec.name = tankId.ToString();
                    tankId++;
                    ec.gameObject.layer = 12;
                    //最后一个为Boss
                    if (guanka.boss > 0 && i == guanka.tanks.Count - 1)
                    {
                        boss = ec.gameObject;
                        boss.name = "Boss";
                        CheckBoss();
                    }
                }
            }
            
        }
        var infoPanel = Hotfix.IO.panelManager.OpenPanel(PanelType.SkillPanel);
        infoPanel.container.GetComponent<SkillPanel>().InitPanel();


        // Child 0 of taskList stays; every later child is destroyed before the level's objectives
        // are added.
        taskList = transform.Find("taskList");
        for(int i=1;i<taskList.childCount;i++)
        {
            Destroy(taskList.GetChild(i).gameObject);
        }
        // Objective lines follow the same order as CountStar's checks, though CountStar writes
        // three entries for a defence level.
        if (guanka.killAll > 0)
        {
            
            AddTask("消灭所有敌人");
        }
        if (guanka.killCrystal > 0)
        {
            
            AddTask("摧毁目标");
        }
        if (guanka.hostage > 0)
        {
            
            AddTask("解救人质");
        }
        if (guanka.leave > 0)
        {
            
            AddTask("到达撤离点");
        }
        if (guanka.defend > 0)
        {
            
            AddTask("防守这个区域");
        }
        if (guanka.leftHp > 0)
        {
            
            AddTask("剩余血量" + guanka.leftHp + "%");
        }
        if (guanka.boss > 0)
        {
            
            AddTask("消灭Boss");
        }
    }

    /// <summary>
    /// 检查是否有Boss
    /// </summary>
    private void CheckBoss()
    {
        // Unity's overloaded == reports a destroyed GameObject as null, so the win fires on the
        // first 0.5 s poll after the boss is destroyed.
        if (boss == null)
        {
            ShowWin();
        }
        else
        {
            Invoke("CheckBoss", 0.5f);
        }
    }

    /// <summary>
    /// 检查防守时间
    /// </summary>
    private void CheckDefendTime()
    {
        // The value is shown before it is lowered: from 130 the text reads 130 down to 1, and the
        // next call, about 130 seconds in, sees 0 and wins.
        if (defendTimeNum < 1)
        {
            ShowWin();
        }
        else
        {
            defendTime.text = "防御时间: " + defendTimeNum + "秒";
            defendTimeNum--;
            Invoke("CheckDefendTime", 1f);
        }
    }

    /// <summary>
    /// 添加追踪敌人
    /// </summary>
    private void AddChaseEnemy()
    {
        int c = guanka.tanks.Count;
        // Groups are used round-robin: with 3 groups the waves come from groups 0, 1, 2, 0 and so
        // on, one every 15 seconds until CancelInvoke.
        if(pointId >= c)
        {
            pointId = 0;
        }
        GuankaTank guankaTank = guanka.tanks[pointId];
        pointId++;
        for (int j = 1; j <= guankaTank.count; j++)
        {
            TankData data = new TankData(tankId, guankaTank.tank.name, guankaTank.tank.hp,
                guankaTank.tank.currentHP, guankaTank.tank.attack, guankaTank.tank.bulletDamage, guankaTank.tank.def, guankaTank.tank.speed);
            data.isChase = true;
            EnemyCharacter ec = Hotfix.IO.characterManager.CreateEnemy(data, guankaTank.point + new Vector3(Random.Range(-5, 5), 0f, Random.Range(-5, 5)));
            ec.name = tankId.ToString();
            tankId++;
            ec.gameObject.layer = 12;
        }
        Invoke("AddChaseEnemy", 15f);
    }

    /// <summary>
    /// 添加计时任务
    /// </summary>
    public void AddTimeTask()
    {
        // Only levels with a time limit get this line; it starts empty and CheckTime writes the
        // countdown into it.
        if(guanka.timeS > 0)
        {
            guankaTime = 0;
            timeTaskText = AddTask("");
            CheckTime();
        }
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    private Text AddTask(string msg)
    {
        // Each call instantiates a fresh TaskText prefab from Resources and appends it under
        // taskList, so lines appear in call order.
        Text t = Instantiate(Resources.Load<GameObject>("UI/TaskText")).GetComponent<Text>();
        t.transform.SetParent(taskList);
        t.transform.localScale = Vector2.one;
        t.text = msg;
        return t;
    }

    /// <summary>
    /// 到达撤离点
    /// </summary>
    public void CheckLeavePoint()
    {
        // Needs guanka.leavePoint and player set; polls every 0.2 s and wins once the player is
        // within 30 units in 3D distance.
        Vector3 point = guanka.leavePoint.transform.position;

        Vector3 playerPos = player.transform.position;

        float d = Vector3.Distance(point, playerPos);
        if(d < 30f)
        {
            ShowWin();
        }
        else
        {
            Invoke("CheckLeavePoint", 0.2f);
        }

    }

    /// <summary>
    /// 显示胜利界面
    /// </summary>
    private void ShowWin()
    {
        // Cancelling first keeps any other loop from reaching ShowWin again after the panel opens.
        CancelInvoke();
        CountStar();
        var win = Hotfix.IO.panelManager.OpenPanel(PanelType.TaskPanel);
        win.container.GetComponent<TaskPanel>().InitPanel(true ,starList, textList);
    }

    /// <summary>
    /// 计算星星
    /// </summary>
    private void CountStar()
    {
        starList.Clear();
        textList.Clear();
        if (guanka.killAll > 0)
        {
            bool b = Hotfix.IO.characterManager.enemyCharacters.Count == 0;
            starList.Add(b);
            textList.Add("消灭所有敌人");
        }
        if (guanka.killCrystal > 0)
        {
            bool b = guanka.crystal == null;
            starList.Add(b);
            textList.Add("摧毁目标");
        }
        if (guanka.hostage > 0)
        {
            bool b = !hostage.activeSelf;
            starList.Add(b);
            textList.Add("解救人质");
        }
        if (guanka.leave > 0)
        {
            starList.Add(true);
            textList.Add("到达撤离点");
        }
        if (guanka.defend > 0)
        {
            // Health percent in integer maths, multiplied before dividing: 179 of 300 gives 17900
            // / 300 = 59, which misses the 60% star.
            int t = player.data.currentHP * 100 / player.data.hp;

            //通过任务
            starList.Add(true);
            textList.Add("防守这个区域");

            bool b = t >= 60;
            starList.Add(b);
            textList.Add("剩余血量60%");

            b = t >= 90;
            starList.Add(b);
            textList.Add("剩余血量90%");
        }
        if (guanka.leftHp > 0)
        {
            //留血
            int f = player.data.currentHP * 100 / player.data.hp;
            // The threshold is the level's own percent, e.g. leftHp 50 needs at least 50 from the
            // same integer formula.
            bool b = f >= guanka.leftHp;
            starList.Add(b);
            textList.Add("剩余血量" + guanka.leftHp + "%");
        }
        if (guanka.boss > 0)
        {
            bool b = boss == null;
            starList.Add(b);
            textList.Add("消灭Boss");
        }
    }

    /// <summary>
    /// 检查时间
    /// </summary>
    private void CheckTime()
    {
        // For timeS 60: the first call shows 60 in green, then shows 59; text turns yellow once
        // remaining is below 30 (60 / 2) and red below 20 (60 / 3), red winning because it is
        // checked last.
        if(guanka.timeS >= 1)
        {
            string color = "#22FF00";
            timeTaskText.text = string.Format("<color={0}>{1}</color> 秒内到达撤离点", color, guanka.timeS - guankaTime);
            guankaTime++;
            if (guanka.timeS - guankaTime < guanka.timeS / 2)
            {
                color = "yellow";
            }
            if (guanka.timeS - guankaTime < guanka.timeS / 3)
            {
                color = "red";
            }
            timeTaskText.text = string.Format("<color={0}>{1}</color> 秒内到达撤离点", color, guanka.timeS - guankaTime);

            // When time runs out, every pending Invoke stops, as in ShowWin, so neither the failure
            // panel nor a win can follow; the failure panel opens once.
            if (guanka.timeS - guankaTime <= 0)
            {
                CancelInvoke();
                var info = Hotfix.IO.panelManager.OpenPanel(PanelType.TaskPanel);
                info.container.GetComponent<TaskPanel>().InitPanel(false, null, null);
                return;
            }
            Invoke("CheckTime", 1f);
        }
        
    }
}
