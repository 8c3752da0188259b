/*
 * Drives the main menu. Awake finds every button and text by child path and binds handlers, Start
 * loads the saved user record or writes a default one, and InitRefresh copies money, diamonds and
 * level into the texts. Handlers that change UserData save it under "user", and the currency
 * handlers then call InitRefresh again. SelectLevel sets UserData.currentLevel and lists that
 * level's objectives, and OnFightBtn stores the difficulty and loads the scene named after the
 * level.
 */
using Hotfix;
using Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
    public Text taskName;
    public Text taskText;
    public Text moneyText;
    public Text levelText;
    public Button addMoney;
    public Button addDiamond;
    public Text diamondText;
    public Button adBtn;
    public Button rightBtn;

    
    public GameObject level1;
    /// <summary>
    /// Fixed at six buttons in Awake; InitRefresh indexes it up to UserData.levelMax, so that value
    /// must stay at most 6.
    /// </summary>
    public Button[] points;

    public GameObject difficultButton;
    public Button tankFactoryBtn;
    public Button setBtn;
    public Button armsShopBtn;
    public Button fightBtn;

    public void InitRefresh()
    {
        moneyText.text = UserData.money.ToString();
        levelText.text = string.Format("Lv. <size=50>{0}</size>", UserData.level);
        // Sets the same sprite "1" on child 1 of each level button up to levelMax.
        for (int i = 0; i < UserData.levelMax; i++)
        {
            GameUtil.SetBackground("1", points[i].transform.GetChild(1).GetComponent<Image>(), AssetType.Sprite_Location);
        }
        diamondText.text = UserData.diamond.ToString();

        // Loads difficulty 1 level data for the preview, then selects level 1, which overwrites
        // and saves UserData.currentLevel on every refresh.
        Hotfix.IO.guankaMgr.Init(1);
        SelectLevel(1);
    }

    private void Awake()
    {
        tankFactoryBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "TankFactoryBtn");
        tankFactoryBtn.onClick.AddListener(OnTankFactoryBtn);
        setBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "SetBtn");
        setBtn.onClick.AddListener(OnSetBtn);
        armsShopBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "ArmsShopBtn");
        armsShopBtn.onClick.AddListener(OnArmsShopBtn);
        fightBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "FightBtn");
        fightBtn.onClick.AddListener(OnFightBtn);

        rightBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "RightBtn");
        // Only shows a notice; this button opens no further levels.
        rightBtn.onClick.AddListener(() =>
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "后面的关卡未开放",
            "确认", "取消", null);
        });


        adBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "ADBtn");
        adBtn.onClick.AddListener(OnADBtn);

        levelText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UP", "LevelText");
        taskName = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info", "TaskName");
        taskText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info", "TaskText");
        difficultButton = Global.Find3(gameObject, "BG", "Info", "Down");
        level1 = GameUtil.GetChildGameObject(gameObject, "BG", "Level1");
        // Order matters: points[i] maps to level i + 1 through On1Btn to On6Btn.
        points = new Button[6];
        points[0] = GameUtil.GetChildComponent<Button>(level1, "point1");
        points[1] = GameUtil.GetChildComponent<Button>(level1, "point2");
        points[2] = GameUtil.GetChildComponent<Button>(level1, "point3");
        points[3] = GameUtil.GetChildComponent<Button>(level1, "point4");
        points[4] = GameUtil.GetChildComponent<Button>(level1, "point5");
        points[5] = GameUtil.GetChildComponent<Button>(level1, "point6");
        addMoney = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "Money", "Button");
        addDiamond = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "Diamond", "Button");
        diamondText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UP", "Diamond", "Text");
        moneyText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UP", "Money", "Text");
        addMoney.onClick.AddListener(OnAddMoneyBtn);
        addDiamond.onClick.AddListener(OnAddDiamondBtn);
        points[0].onClick.AddListener(On1Btn);
        points[1].onClick.AddListener(On2Btn);
        points[2].onClick.AddListener(On3Btn);
        points[3].onClick.AddListener(On4Btn);
        points[4].onClick.AddListener(On5Btn);
        points[5].onClick.AddListener(On6Btn);
    }

    void Start()
    {
        Hotfix.IO.gamedataManager.GetUserData("user");
        // An id of 0 after loading is treated as no saved record, and a default profile is written
        // and saved.
        if (UserData.id == 0)
        {
          
            UserData.id = 1;
            // This 6 is replaced by 1 as soon as InitRefresh runs SelectLevel(1).
            UserData.currentLevel = 6;
            UserData.levelMax = 6;
            UserData.level = 1;
            UserData.money = 1000;
            // Whole seconds since the Unix epoch, measured from local DateTime.Now rather than
            // UTC.
            UserData.adTime = Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
            UserData.adAmount = 10;

            UserData.tankDict = new Dictionary<string, TankData>();
            // Keys "1" to "18" map to TankMgr.instance.tanks entries 1 to 18, and tank "1" becomes
            // the current tank.
            UserData.tankDict.Add("1", TankMgr.instance.tanks[1]);
            UserData.tankDict.Add("2", TankMgr.instance.tanks[2]);
            UserData.tankDict.Add("3", TankMgr.instance.tanks[3]);
            UserData.tankDict.Add("4", TankMgr.instance.tanks[4]);
            UserData.tankDict.Add("5", TankMgr.instance.tanks[5]);
            UserData.tankDict.Add("6", TankMgr.instance.tanks[6]);
            UserData.tankDict.Add("7", TankMgr.instance.tanks[7]);
            UserData.tankDict.Add("8", TankMgr.instance.tanks[8]);
            UserData.tankDict.Add("9", TankMgr.instance.tanks[9]);
            UserData.tankDict.Add("10", TankMgr.instance.tanks[10]);
            UserData.tankDict.Add("11", TankMgr.instance.tanks[11]);
            UserData.tankDict.Add("12", TankMgr.instance.tanks[12]);
            UserData.tankDict.Add("13", TankMgr.instance.tanks[13]);
            UserData.tankDict.Add("14", TankMgr.instance.tanks[14]);
            UserData.tankDict.Add("15", TankMgr.instance.tanks[15]);
            UserData.tankDict.Add("16", TankMgr.instance.tanks[16]);
            UserData.tankDict.Add("17", TankMgr.instance.tanks[17]);
            UserData.tankDict.Add("18", TankMgr.instance.tanks[18]);
            UserData.currentTank = UserData.tankDict["1"];

            UserData.equipIdList = new Dictionary<string, int>();
            // Seven equipment ids, "1" to "7", each start at 10; OnADBtn relies on exactly these
            // keys.
            UserData.equipIdList.Add("1", 10);
            UserData.equipIdList.Add("2", 10);
            UserData.equipIdList.Add("3", 10);
            UserData.equipIdList.Add("4", 10);
            UserData.equipIdList.Add("5", 10);
            UserData.equipIdList.Add("6", 10);
            UserData.equipIdList.Add("7", 10);
            Hotfix.IO.gamedataManager.SaveUserData("user");
        }

        InitRefresh();
    }
    
    void Update()
    {
        
    }
    
    public void OnTankFactoryBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.TankFactoryPanel);
    }
    public void OnADBtn()
    {
        
        Model.IO.tipsWindowManager.CreateTipsWindow("提示", "看广告随机获得一件装备！！",
                "确认", "取消", null).OnComplete((bool isAD) =>
                {
                    if (isAD)
                    {
                        Model.IO.adManager.LoadRewardAd(() =>
                        {
                            // The int overload excludes 8, so r is 1 to 7, matching the seven
                            // equipIdList keys; += on a missing key would throw.
                            int r = UnityEngine.Random.Range(1, 8);
                            UserData.equipIdList[r + ""] += 1;
                            Info info = Hotfix.IO.panelManager.OpenPanel(PanelType.NewEquipPanel);
                            info.container.GetComponent<NewEquipPanel>().InitPanel(r);
                            Hotfix.IO.gamedataManager.SaveUserData("user");
                            
                        });
                    }
                });
        
    }
    public void OnAddMoneyBtn()
    {
        Model.IO.tipsWindowManager.CreateTipsWindow("提示", "10油桶兑换100金币~",
               "确认", "取消", null).OnComplete((bool isAD) =>
               {
                   if (isAD)
                   {
                       // Needs at least 10 diamonds: with 9, 9 - 10 is negative, so a warning
                       // appears and nothing changes.
                       if (UserData.diamond - 10 < 0)
                       {
                           Model.IO.tipsWindowManager.CreateTipsWindow("提示", "油桶不足10个",
                          "确认", "取消", null);
                           return;
                       }
                       UserData.diamond -= 10;
                       UserData.money += 100;
                       Hotfix.IO.gamedataManager.SaveUserData("user");
                       InitRefresh();
                   }
               });
    }
    public void OnAddDiamondBtn()
    {
        // Does nothing until a user record with a positive id exists.
        if(UserData.id <= 0)
        {
            return;
        }
        // adAmount starts at 10 and each watched ad lowers it by one; at 0 only a notice appears,
        // and nothing in this class raises it again.
        if(UserData.adAmount == 0)
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "请过断时间在来观看吧",
                               "确认", "取消", null);
        }
        else
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "播放广告\n兑换10油桶~",
                   "确认", "取消", null).OnComplete((bool isAD) =>
                   {
                       if (isAD)
                       {
                           // Rewards are granted only inside the ad-complete callback, after the
                           // player confirms.
                           Model.IO.adManager.LoadRewardAd(() =>
                           {
                               UserData.adAmount--;
                               UserData.diamond += 10;
                               Debug.Log("运行了");
                               Hotfix.IO.gamedataManager.SaveUserData("user");
                               InitRefresh();
                           });
                       }
                   });
        }
        
    }
    public void OnSetBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.SetPanel);
    }

    public void OnArmsShopBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.ArmsShopPanel);
    }
    public void OnFightBtn()
    {
        // Difficulty is the last character of the active toggle's name, e.g. a toggle ending in 2
        // saves "2", which FightPanel.Start parses back to an int.
        string bName = difficultButton.GetComponent<ToggleGroup>().GetFirstActiveToggle().name;
        string s = bName.Substring(bName.Length - 1, 1);
        Global.SaveData("difficult", s);

        // The main panel is cleared before loading; the fight panel opens only in the
        // load-complete callback, once the level scene exists.
        Hotfix.IO.panelManager.ClearPanel(PanelType.MainPanel);
        Model.IO.loadsceneManager.StartLoadScene(UserData.currentLevel.ToString(), () =>
        {
            Hotfix.IO.panelManager.OpenPanel(PanelType.FightPanel);
        });
    }
    public void On1Btn()
    {
        SelectLevel(1);
    }
    public void On2Btn()
    {
        SelectLevel(2);
    }
    public void On3Btn()
    {
        SelectLevel(3);
    }
    public void On4Btn()
    {
        SelectLevel(4);
    }
    public void On5Btn()
    {
        SelectLevel(5);
    }
    public void On6Btn()
    {
        SelectLevel(6);
    }
    private void SelectLevel(int n)
    {
        // Saved at once, so FightPanel.Start reads this level from UserData and it survives a
        // restart.
        UserData.currentLevel = n;
        Guanka g = Hotfix.IO.guankaMgr.guankas[UserData.currentLevel];
        taskName.text = "第"+ n +"关 " + g.name;
        
        Hotfix.IO.gamedataManager.SaveUserData("user");
        // Objectives are listed one per line in the same order FightPanel shows them.
        string s = "";
        if (g.killAll > 0)
        {
            s += "消灭所有敌人\n";
        }
        if (g.killCrystal > 0)
        {
            s += "摧毁目标\n";
        }
        if (g.hostage > 0)
        {
            s += "解救人质\n";
        }
        if (g.leave > 0)
        {
            s += "到达撤离点\n";
        }
        if (g.defend > 0)
        {
            s += "防守这个区域\n";
        }
        if (g.leftHp > 0)
        {
            s += "剩余血量" + g.leftHp + "%\n";
        }
        if (g.boss > 0)
        {
            s += "消灭Boss\n";
        }
        taskText.text = s;
    }
}
