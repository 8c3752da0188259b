/*
 * Drives the arms shop screen. Awake caches its UI by child paths and wires every button. Start
 * then shows the currencies, spawns one ArmsShopBtn per entry in IO.tankMgr.tanks and preselects
 * tank 1. Clicking a list button calls back into SelectTankData, which sets current and fills the
 * detail area that OnTankBuyBtn buys from. The currency buttons and a purchase change the static
 * UserData fields, save them under "user" and call InitRefresh so the two labels follow.
 */
using Hotfix;
using AssetManage;
using UnityEngine;
using UnityEngine.UI;

public class ArmsShopPanel : MonoBehaviour
{
    public GameObject giftbagPanel;
    public GameObject buyPanel;

    public Button backBtn;
    public Button giftbagBtn;
    public Button buyBtn;
    public Image icon;
    public GameObject ArmsShopContent;

    public Text moneyText;
    public Text diamondText;
    public Button addMoney;
    public Button addDiamond;
    public TankData current;
    public Text tankeNameText;

    public Text infoText;
    public Text tankBuyText;
    public Button tankBuyBtn;

    private void Awake()
    {
         backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "UP", "BackBtn");
         backBtn.onClick.AddListener(OnHidePanel);
        giftbagPanel = GameUtil.GetChildGameObject(this.gameObject, "BG", "GiftbagPanel");
        buyPanel = GameUtil.GetChildGameObject(this.gameObject, "BG", "BuyPanel");
         giftbagBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "GiftbagBtn");
         giftbagBtn.onClick.AddListener(OnGiftbagBtn);
         buyBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BuyBtn");
         buyBtn.onClick.AddListener(OnBuyBtn);
        // The list parent and the detail widgets are searched from buyPanel, so buyPanel must be
        // found before them.
        ArmsShopContent = GameUtil.GetChildGameObject(buyPanel,"Scroll View","Viewport", "Content");
        tankeNameText = GameUtil.GetChildComponent<Text>(buyPanel, "Tank", "Text");
        infoText = GameUtil.GetChildComponent<Text>(buyPanel, "Tank","Information","Info");
        tankBuyText = GameUtil.GetChildComponent<Text>(buyPanel, "Tank", "Information","TankBuyBtn","Text");
        tankBuyBtn = GameUtil.GetChildComponent<Button>(buyPanel, "Tank", "Information", "TankBuyBtn");
        tankBuyBtn.onClick.AddListener(OnTankBuyBtn);

        addMoney = GameUtil.GetChildComponent<Button>(this.gameObject,"BG", "UP","Money","Button");
        addDiamond = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "UP","Diamond","Button");
         diamondText = GameUtil.GetChildComponent<Text>(this.gameObject,"BG", "UP","Diamond","Text");
         moneyText = GameUtil.GetChildComponent<Text>(this.gameObject,"BG", "UP","Money", "Text");
        icon = GameUtil.GetChildComponent<Image>(this.gameObject, "BG", "BuyPanel","Icon");

        addMoney.onClick.AddListener(OnAddMoneyBtn);
        addDiamond.onClick.AddListener(OnAddDiamondBtn);

    }
    // Start is called before the first frame update
    void Start()
    {
        InitRefresh();
        // Adds one button per tank in the dictionary's enumeration order, each parented under the
        // scroll content.
        foreach(TankData i in IO.tankMgr.tanks.Values)
        {
            GameObject gameobject = Model.IO.assetManager.LoadGameObject("ArmsShopBtn", false, ArmsShopContent.transform, true, AssetType.Prefab);
            // InitBtn uses the Text and Image that ArmsShopBtn.Awake looks up, which Unity runs
            // during AddComponent when the object is active.
            gameobject.AddComponent<global::ArmsShopBtn>().InitBtn(i);
        }
        // Key 1 must exist in tanks, otherwise the dictionary indexer throws KeyNotFoundException.
        SelectTankData(IO.tankMgr.tanks[1]);
    }

    /// <summary>
    /// Reads the static UserData, so it has to be called after any change to money or diamond to
    /// keep the labels current.
    /// </summary>
    public void InitRefresh()
    {
        moneyText.text = UserData.money.ToString();
        diamondText.text = UserData.diamond.ToString();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 增加现金，用油桶兑换
    /// </summary>
    public void OnAddMoneyBtn()
    {
        TipsWindow tw = Model.IO.tipsWindowManager.CreateTipsWindow("提示","10油桶兑换100金币~","确认","取消");
        tw.OnComplete((bool isAD)=> { 
            if(isAD)
            {
                // Trades 10 diamond for 100 money. With diamond 25 this leaves 15 and adds 100
                // money; with 9, only a tip is shown and nothing changes.
                if (UserData.diamond - 10 >= 0)
                {
                    UserData.diamond -= 10;
                    UserData.money += 100;
                    IO.gamedataManager.SaveUserData("user");   
                    InitRefresh();                 
                }
                else
                {
                    Model.IO.tipsWindowManager.CreateTipsWindow("提示", "油桶不足10个", "确认", "取消");
                }
            }
        });
    }

    public void OnAddDiamondBtn()
    {
        TipsWindow tw = Model.IO.tipsWindowManager.CreateTipsWindow("提示", "播放广告\n兑换10油桶~", "确认", "取消");
        tw.OnComplete((bool isAD) => {
            if (isAD)
            {
                // Diamond is granted only inside the reward callback, so nothing changes if the ad
                // never calls it.
                Model.IO.adManager.LoadRewardAd(() =>
                {
                    UserData.diamond += 10;
                    Debug.Log("运行了");
                    IO.gamedataManager.SaveUserData("user");
                    InitRefresh();   
                });             
            }
        });
    }

    public void SelectTankData(TankData data)
    {
        current = data;
        tankeNameText.text = data.name;
        // Six lines in order: hp, def, attack, an empty line, speed and a fixed "0/4". A player
        // tank from TankMgr reads 2000, 100, 600, blank, 10, 0/4.
        infoText.text =  data.hp+ "\n"
                        + data.def + "\n"
                        + data.attack + "\n"
                        + "\n"
                        + data.speed + "\n"
                        + "0/4";
        GameUtil.SetBackground(data.id.ToString(), icon, AssetType.Sprite, AssetType.Texture);
        tankBuyText.text = data.money.ToString();
    }

    public void OnGiftbagBtn()
    {
        giftbagPanel.SetActive(true);
        buyPanel.SetActive(false);
    }
    public void OnBuyBtn()
    {
        giftbagPanel.SetActive(false);
        buyPanel.SetActive(true);
    }

    public void OnTankBuyBtn()
    {
        // current stays null only until Start selects tank 1.
        if (current == null)
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "未选择坦克", "确认", "取消");
            return;
        }
        // Funds are checked before ownership, so an owned tank the player can't afford reports
        // insufficient funds rather than already owned.
        if (UserData.money >= current.money)
        {
            // tankDict is keyed by the id as a string. This check also keeps Add from throwing on
            // a duplicate key.
            if (UserData.tankDict.ContainsKey(current.id.ToString()))
            {
                Model.IO.tipsWindowManager.CreateTipsWindow("提示", "此坦克已拥有", "确认", "取消");
                return;
            }
            // Example: money 1500 buying a 999 tank leaves 501. The labels refresh before the tip,
            // and the save follows.
            UserData.money -= current.money;
            UserData.tankDict.Add(current.id.ToString(),current);
            InitRefresh();
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "购买成功", "确认", "取消");
            IO.gamedataManager.SaveUserData("user");

        } else
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "资产不足", "确认", "取消");
        }
    }

    public void OnHidePanel()//close销毁 hide仅隐藏
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.ArmsShopPanel);
    }
}
