/*
 * Drives the tank factory screen: Awake finds each child widget by path and wires its buttons, and
 * Start spawns one TankItemBtn per entry in tankMgr.tanks, then selects the saved current tank or
 * the tank keyed "1". SelectTankData sets the current field, shows that tank's stats and calls
 * InitRefresh. InitRefresh rebuilds the equipment inventory from UserData.equipIdList, redraws the
 * five slot icons and asks each tank button and inventory button to refresh. Each slot button
 * records its number in slot, switches to the equipment tab and, if the selected tank has an item
 * in that slot, moves it back into the inventory. Each UserData change here is followed by
 * gamedataManager.SaveUserData("user") and then InitRefresh, so the labels match the stored
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using Hotfix;
using Model;
using DG.Tweening;
using UnityEngine.AI;
using Hotfix.Aoi;
using UnityEngine.SceneManagement;
using static Hotfix.IO;
using static Model.IO;

public class TankFactoryPanel : MonoBehaviour
{
    public Text tankeNameText;//坦克名字
    public Text infoText;//信息文本
    public GameObject information;//信息界面
    public GameObject equip;//装备界面
    /// <summary>
    /// Parent of the equipment inventory buttons; InitRefresh destroys and rebuilds its children on
    /// each call.
    /// </summary>
    public GameObject equipContent;
    public Button informationBtn;//信息界面按钮
    public Button equipBtn;//装备界面按钮
    public Button backBtn;//退出按钮
    public Text moneyText;//钱
    public Text diamondText;//钻石
    public Button addMoney;//加钱
    public Button addDiamond;//加钻石
    public Image icon;//坦克图标
    public Transform content;//坦克预制体父物体
    public Button upBtn;//升级按钮
    public Button readyBtn;//出战按钮
    public Button equip1;//第1个装备
    public Button equip2;//第2个装备
    public Button equip3;//第3个装备
    public Button equip4;//第4个装备
    public Button equip5;//第5个装备
    /// <summary>
    /// Null until SelectTankData accepts an owned tank; the slot handlers and InitRefresh stop
    /// early while it is null, and TankItemBtn reads it to choose its star image.
    /// </summary>
    public TankData current;//当前选中的坦克数据
    /// <summary>
    /// Starts at 0 and becomes 1 to 5 when a slot button is pressed; it keeps that value
    /// afterwards, and while it is above 0 InitRefresh also refreshes each inventory button.
    /// </summary>
    public int slot;//按了第几个装备
    /// <summary>
    /// Every lookup uses a fixed child path, so these paths must match the panel prefab's hierarchy
    /// exactly.
    /// </summary>
    private void Awake()
    {
        information = GameUtil.GetChildGameObject(gameObject, "BG", "Tank", "Information");
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon");
        equip = GameUtil.GetChildGameObject(gameObject, "BG", "Tank", "Equip");
        equipContent = GameUtil.GetChildGameObject(gameObject, "BG", "Tank", "Equip", "Scroll View", "Viewport", "Content");
        informationBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "InformationBtn");
        equipBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "EquipBtn");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "BackBtn");
        backBtn.onClick.AddListener(OnHidePanel);
        addMoney = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "Money", "Button");
        addDiamond = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UP", "Diamond", "Button");
        diamondText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UP", "Diamond", "Text");
        moneyText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UP", "Money", "Text");
        addMoney.onClick.AddListener(OnAddMoneyBtn);
        addDiamond.onClick.AddListener(OnAddDiamondBtn);
        informationBtn.onClick.AddListener(OnInformationBtn);
        equipBtn.onClick.AddListener(OnEquipBtn);
        // transform.Find takes one slash-separated path here, while the GameUtil helpers take one
        // name per level.
        content = transform.Find("BG/Scroll View/Viewport/Content");

        tankeNameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Tank", "Text");
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Tank", "Information", "Info");
        upBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "Tank", "Information", "Button");

        upBtn.onClick.AddListener(OnUPBtn);
        // The five slot buttons are children of BG named "1" to "5"; their handlers below differ
        // only in the slot number they assign.
        equip1 = GameUtil.GetChildComponent<Button>(gameObject, "BG", "1");
        equip2 = GameUtil.GetChildComponent<Button>(gameObject, "BG", "2");
        equip3 = GameUtil.GetChildComponent<Button>(gameObject, "BG", "3");
        equip4 = GameUtil.GetChildComponent<Button>(gameObject, "BG", "4");
        equip5 = GameUtil.GetChildComponent<Button>(gameObject, "BG", "5");
        equip1.onClick.AddListener(() => 
        {
            // slot is set and the tab switched before the null check, so pressing a slot with no
            // tank selected still opens the equipment view and records the slot.
            slot = 1;
            equip.SetActive(true);
            information.SetActive(false);
            if (current == null)
            {
                return;
            }
            if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
            {
                if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))//如果该槽位有装备
                {
                    //将坦克装备放到装备背包中
                    int equipID = UserData.tankDict[current.id.ToString()].equipDict[slot.ToString()];
                    // Returns the unequipped item to the inventory, which maps an equip id string
                    // to a count: unequipping id 7 while equipIdList holds {"7":2} leaves {"7":3},
                    // and an id not yet listed starts at 1.
                    if (UserData.equipIdList.ContainsKey(equipID.ToString()))
                    {
                        UserData.equipIdList[equipID.ToString()]++;
                    }
                    else
                    {
                        UserData.equipIdList.Add(equipID.ToString(), 1);
                    }
                    //卸下装备
                    if (UserData.currentTank.id == current.id)
                    {
                        // The slot is also cleared on the current-tank record, so both places
                        // holding this tank's equipment agree.
                        UserData.currentTank.equipDict.Remove(slot.ToString());
                    }
                    if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))
                    {
                        UserData.tankDict[current.id.ToString()].equipDict.Remove(slot.ToString());
                    }
                    // Persists the unequip; InitRefresh below then redraws from the in-memory
                    // UserData.
                    gamedataManager.SaveUserData("user");
                }



                //刷新显示加成
                    InitRefresh();

            }
        });
        // Same unequip flow as slot 1, for slot 2.
        equip2.onClick.AddListener(() => {
            slot = 2;
            equip.SetActive(true);
            information.SetActive(false);
            if (current == null)
            {
                return;
            }
            if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
            {
                // An empty slot skips straight to InitRefresh, so pressing it only opens the
                // equipment tab and redraws.
                if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))//如果该槽位有装备
                {
                    //将坦克装备放到装备背包中
                    int equipID = UserData.tankDict[current.id.ToString()].equipDict[slot.ToString()];
                    if (UserData.equipIdList.ContainsKey(equipID.ToString()))
                    {
                        UserData.equipIdList[equipID.ToString()]++;
                    }
                    else
                    {
                        UserData.equipIdList.Add(equipID.ToString(), 1);
                    }
                    //卸下装备
                    if (UserData.currentTank.id == current.id)
                    {
                        UserData.currentTank.equipDict.Remove(slot.ToString());
                    }
                    if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))
                    {
                        UserData.tankDict[current.id.ToString()].equipDict.Remove(slot.ToString());
                    }
                    gamedataManager.SaveUserData("user");
                }



                //刷新显示加成
                InitRefresh();

            }
        });
        // Slot 3 variant; the handlers must stay identical apart from the number, since
        // InitRefresh's switch maps keys "1" to "5" onto equip1 to equip5.
        equip3.onClick.AddListener(() => {
            slot = 3;
            equip.SetActive(true);
            information.SetActive(false);
            if (current == null)
            {
                return;
            }
            if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
            {
                if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))//如果该槽位有装备
                {
                    //将坦克装备放到装备背包中
                    int equipID = UserData.tankDict[current.id.ToString()].equipDict[slot.ToString()];
                    if (UserData.equipIdList.ContainsKey(equipID.ToString()))
                    {
                        UserData.equipIdList[equipID.ToString()]++;
                    }
                    else
                    {
                        UserData.equipIdList.Add(equipID.ToString(), 1);
                    }
                    //卸下装备
                    if (UserData.currentTank.id == current.id)
                    {
                        UserData.currentTank.equipDict.Remove(slot.ToString());
                    }
                    if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))
                    {
                        UserData.tankDict[current.id.ToString()].equipDict.Remove(slot.ToString());
                    }
                    gamedataManager.SaveUserData("user");
                }

                //刷新显示加成
                InitRefresh();

            }
        });
        // Slot 4 variant of the same flow.
        equip4.onClick.AddListener(() => {
            slot = 4;
            equip.SetActive(true);
            information.SetActive(false);
            if (current == null)
            {
                return;
            }
            if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
            {
                if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))//如果该槽位有装备
                {
                    //将坦克装备放到装备背包中
                    int equipID = UserData.tankDict[current.id.ToString()].equipDict[slot.ToString()];
                    if (UserData.equipIdList.ContainsKey(equipID.ToString()))
                    {
                        UserData.equipIdList[equipID.ToString()]++;
                    }
                    else
                    {
                        UserData.equipIdList.Add(equipID.ToString(), 1);
                    }
                    //卸下装备
                    if (UserData.currentTank.id == current.id)
                    {
                        UserData.currentTank.equipDict.Remove(slot.ToString());
                    }
                    if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))
                    {
                        UserData.tankDict[current.id.ToString()].equipDict.Remove(slot.ToString());
                    }
                    gamedataManager.SaveUserData("user");
                }
                //刷新显示加成
                InitRefresh();

            }
        });
        // Slot 5 variant; slot keys are strings, so slot.ToString() has to give the same "5" that
        // InitRefresh's switch tests.
        equip5.onClick.AddListener(() => {
            slot = 5;
            equip.SetActive(true);
            information.SetActive(false);
            if (current == null)
            {
                return;
            }
            // A current tank missing from tankDict skips the refresh, though the tab switch above
            // has already happened.
            if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
            {
                if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))//如果该槽位有装备
                {
                    //将坦克装备放到装备背包中
                    int equipID = UserData.tankDict[current.id.ToString()].equipDict[slot.ToString()];
                    if (UserData.equipIdList.ContainsKey(equipID.ToString()))
                    {
                        UserData.equipIdList[equipID.ToString()]++;
                    }
                    else
                    {
                        UserData.equipIdList.Add(equipID.ToString(), 1);
                    }
                    //卸下装备
                    if (UserData.currentTank.id == current.id)
                    {
                        UserData.currentTank.equipDict.Remove(slot.ToString());
                    }
                    if (UserData.tankDict[current.id.ToString()].equipDict.ContainsKey(slot.ToString()))
                    {
                        UserData.tankDict[current.id.ToString()].equipDict.Remove(slot.ToString());
                    }
                    gamedataManager.SaveUserData("user");
                }



                //刷新显示加成
                InitRefresh();

            }
        });
    }
    /// <summary>
    /// The tank buttons must exist before SelectTankData runs, because its InitRefresh walks
    /// content and calls TankItemBtn.InitRefresh on each child.
    /// </summary>
    private void Start()
    {
        //实例化坦克按钮
        foreach (var item in tankMgr.tanks.Values)
        {
            // One button per tank in tankMgr.tanks, owned or not; TankItemBtn is added at runtime
            // and given its data at once, since its refresh and click both read data.
            GameObject go = assetManager.LoadGameObject("TankItemBtn", false, content, true, AssetType.Prefab);
            TankItemBtn tankItemBtn = go.AddComponent<TankItemBtn>();
            tankItemBtn.InitBtn(item);
        }
        //进来后初始化坦克，如果不为空就是当前坦克
        if (UserData.currentTank != null)
        {
            SelectTankData(UserData.currentTank);
        }
        else
        {
            // With no saved current tank the entry keyed "1" in tankDict is selected, so that
            // entry is expected to exist.
            SelectTankData(UserData.tankDict["1"]);
        }

    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    public void InitRefresh()
    {
        //刷新钱钻石
        moneyText.text = UserData.money.ToString();
        diamondText.text = UserData.diamond.ToString();
        //刷新装备背包
        foreach (Transform item in equipContent.transform)
        {
            // Old inventory buttons are destroyed before new ones are created, so repeated
            // refreshes don't stack duplicates.
            GameUtil.SafeDestroy(item.gameObject);
        }
        // One button per distinct equip id: the key is parsed to int to look up EquipTable.equips
        // and the value is passed as the count, so {"3":2} gives one button for equip 3 with count
        // 2.
        foreach (var item in UserData.equipIdList)
        {
            GameObject go = assetManager.LoadGameObject("TankEquipBtn", false, equipContent.transform, true, AssetType.Prefab);
            TankEquipBtn tankEquipBtn = go.AddComponent<TankEquipBtn>();
            EquipData data = EquipTable.equips[int.Parse(item.Key)];
            tankEquipBtn.InitBtn(data, item.Value);
        }
        //刷新装备槽背景
        GameUtil.SetBackground("+", equip1.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
        // All five slots are first reset to the "+" image, so a slot emptied since the last
        // refresh drops its old icon; filled slots are overwritten below.
        GameUtil.SetBackground("+", equip2.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
        GameUtil.SetBackground("+", equip3.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
        GameUtil.SetBackground("+", equip4.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
        GameUtil.SetBackground("+", equip5.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
        // Without a selected tank the refresh stops here, leaving every slot at "+" and skipping
        // the tank and inventory button refresh.
        if (current == null)
        {
            return;
        }
        if (UserData.tankDict.ContainsKey(current.id.ToString()))//如果有该坦克
        {
            //刷新装备槽
            foreach (var item in UserData.tankDict[current.id.ToString()].equipDict)
            {
                // equipDict keys are slot numbers as strings and values are equip ids, which
                // double as image names: {"2":7} sets slot 2's image to "7"; keys outside "1" to
                // "5" are ignored.
                switch (item.Key)
                {
                    case "1":
                        GameUtil.SetBackground($"{item.Value}", equip1.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
                        break;
                    case "2":
                        GameUtil.SetBackground($"{item.Value}", equip2.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
                        break;
                    case "3":
                        GameUtil.SetBackground($"{item.Value}", equip3.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
                        break;
                    case "4":
                        GameUtil.SetBackground($"{item.Value}", equip4.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
                        break;
                    case "5":
                        GameUtil.SetBackground($"{item.Value}", equip5.transform.Find("Image").GetComponent<Image>(), AssetType.Image);
                        break;
                    default:
                        break;
                }
                
            }
        }

        //刷新坦克预制体
        foreach (Transform item in content)
        {
            // Each child of content needs a TankItemBtn, which Start adds; each one compares
            // itself with current to pick its star image.
            item.GetComponent<TankItemBtn>().InitRefresh();

        }
        //刷新装备界面
        if (slot > 0)
        {
            foreach (Transform item in equipContent.transform)
            {
                item.gameObject.GetComponent<TankEquipBtn>().InitRefresh();
            }
        }
    }
    /// <summary>
    /// 加钱，用钻石换
    /// </summary>
    public void OnAddMoneyBtn()
    {
        // Trades 10 diamonds for 100 money; the OnComplete callback receives a flag, and only true
        // goes on.
        tipsWindowManager.CreateTipsWindow("提示", "10油桶兑换100金币~", "确认", "取消").OnComplete((isAD) =>
        {
                if (isAD)
                {
                    // Rejects when fewer than 10 remain: diamond 9 gives -1 and shows the message
                    // with nothing changed, while diamond 10 gives 0 and the trade goes through,
                    // leaving 0.
                    if ((UserData.diamond - 10) < 0)
                    {
                        tipsWindowManager.CreateTipsWindow("提示", "油桶不足10个", "确认", "取消");
                        return;
                    }
                    UserData.diamond -= 10;
                    UserData.money += 100;
                    gamedataManager.SaveUserData("user");
                    InitRefresh();
                }
            
        });
        
    }
    /// <summary>
    /// 加钻石用视频
    /// </summary>
    public void OnAddDiamondBtn()
    {
        // The 10 diamonds are granted inside the callback given to adManager.LoadRewardAd, not on
        // the dialog flag itself, and are then saved and shown.
        tipsWindowManager.CreateTipsWindow("提示", "播放广告\n兑换10油桶~", "确认", "取消").OnComplete((isAD) =>
        {
            if (isAD)
            {
                adManager.LoadRewardAd(() =>
                {
                    UserData.diamond += 10;
                    Debug.Log("运行了");
                    gamedataManager.SaveUserData("user");
                    InitRefresh();
                });
            }
        });
    }
    /// <summary>
    /// 升级
    /// </summary>
    public void OnUPBtn()
    {
        tipsWindowManager.CreateTipsWindow("提示", "坦克无法升级了", "确认", "取消");
    }
    /// <summary>
    /// 接受数据显示当前坦克信息
    /// </summary>
    /// <param name="data"></param>
    public void SelectTankData(TankData data)
    {
        //判断是否解锁
        if (UserData.tankDict.ContainsKey(data.id.ToString()))
        {
            //刷新信息
            current = data;
            // Only tanks present in UserData.tankDict reach here; for unowned ones the else branch
            // shows a tip and current stays unchanged.
            tankeNameText.text = data.name;
            // Lines are hp, def, attack, a blank line, speed and a literal "0/4": hp 100, def 20,
            // attack 30, speed 5 gives "100\n20\n30\n\n5\n0/4".
            infoText.text = $"{data.hp}\n{data.def}\n{data.attack}\n\n{data.speed}\n{0}/4";
            // The icon is looked up by the tank id string, with two asset types passed to the
            // helper.
            GameUtil.SetBackground(data.id.ToString(), icon, AssetType.TankIcon, AssetType.TankImage);
            //刷新装备信息
            if (UserData.currentTank != null && UserData.currentTank.id == current.id)
            {
                // Reselecting the tank that is already current refreshes without saving, since
                // UserData is unchanged.
                InitRefresh();
                return;
            }
            // A different owned tank becomes UserData.currentTank and is saved, so its list button
            // shows the deployed image on the next refresh.
            UserData.currentTank = current;

            //保存
            gamedataManager.SaveUserData("user");
            InitRefresh();
        }
        else
        {
            tipsWindowManager.CreateTipsWindow("提示", "请先获得此坦克", "确认", "取消");
        }
    }
    /// <summary>
    /// 显示信息
    /// </summary>
    public void OnInformationBtn()
    {
        // The information and equipment views are exclusive; each tab button shows one and hides
        // the other.
        information.SetActive(true);
        equip.SetActive(false);
    }
    /// <summary>
    /// 显示装备
    /// </summary>
    public void OnEquipBtn()
    {
        information.SetActive(false);
        equip.SetActive(true);
    }
    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void OnHidePanel()
    {
        // Closing goes through panelManager rather than deactivating this object, so the manager
        // controls the panel's lifetime.
        panelManager.ClearPanel(PanelType.TankFactoryPanel);
    }
}
