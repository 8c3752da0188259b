/*
 * One entry in the factory tank list: InitBtn stores its TankData, InitRefresh redraws icon, name
 * and status image, and OnClick hands the tank to TankFactoryPanel.SelectTankData. The panel is
 * fetched from panelManager on each refresh and click, so it must be open then.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using static Hotfix.IO;
using static Model.IO;

public class TankItemBtn : MonoBehaviour
{
    public Text nameText;
    public Image image;
    public Image select;
    public TankData data;
    private void Awake()
    {
        nameText = transform.Find("nameText").GetComponent<Text>();
        image = transform.Find("Image").GetComponent<Image>();
        select = transform.Find("select").GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    /// <summary>
    /// 接受坦克数据
    /// </summary>
    /// <param name="data"></param>
    public void InitBtn(TankData data)
    {
        this.data = data;
    }
    /// <summary>
    /// 刷新预制体
    /// </summary>
    public void InitRefresh()
    {
        //获得工厂界面
        TankFactoryPanel tankFactoryPanel = panelManager.GetPanelInfo(PanelType.TankFactoryPanel).container.GetComponent<TankFactoryPanel>();
        GameUtil.SetBackground($"{data.id}", image, AssetType.TankIcon);
        
        nameText.text = $"{data.name}";
        // For an owned tank data is replaced by its tankDict record, so a later click passes that
        // record; unowned icons are tinted black instead.
        if (UserData.tankDict.ContainsKey(data.id.ToString()))
        {
            //得到坦克
            data = UserData.tankDict[data.id.ToString()];
            //setcolor
            image.color = Color.white;
            // The deployed tank shows "出战中图标" and returns, so it never gets a star image.
            if (UserData.currentTank.id == data.id)
            {
                GameUtil.SetBackground("出战中图标", select, AssetType.Image);
                return;
            }
        }
        else
        {
            image.color = Color.black;
        }
        //如果当前选中，亮一下
        if (data.id == tankFactoryPanel.current.id)
        {
            GameUtil.SetBackground("亮星星", select, AssetType.Image);
        }
        else
        {
            GameUtil.SetBackground("灰星星", select, AssetType.Image);
        }
    }
    /// <summary>
    /// 显示坦克信息
    /// </summary>
    public void OnClick()
    {
        if (UserData.tankDict.ContainsKey(data.id.ToString()))
        {
            panelManager.GetPanelInfo(PanelType.TankFactoryPanel).container.GetComponent<TankFactoryPanel>().SelectTankData(data);
        }
        else
        {
            tipsWindowManager.CreateTipsWindow("提示", "请先获得此坦克", "确认", "取消");
        }
    }
}
