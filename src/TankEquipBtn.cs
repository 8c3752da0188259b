/*
 * One equipment entry in the tank factory list. It can be long-pressed for info or dragged onto
 * the selected slot. InitBtn caches child widgets, hooks the long click to Show and calls
 * InitRefresh, which greys out and disables the entry when the tank or the selected slot cannot
 * take the item. Dragging moves it under the GUI root to follow the pointer. On release over the
 * selected slot's rectangle, OnEquip validates, moves counts between inventory and the slot and
 * saves; the entry then goes back to the equip list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Hotfix;
using Model;

public class TankEquipBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public EquipData data;
    public int amount;

    public Text amountText;
    public Image icon;
    void Awake()
    {
    }

    public void InitBtn(EquipData data, int amount)
    {
        // These lookups must run before InitRefresh, which reads amountText and icon.
        amountText = transform.Find("amountText").GetComponent<Text>();
        icon = transform.Find("Icon").GetComponent<Image>();
        GetComponent<LongClickButton>().click.AddListener(Show);
        this.data = data;
        this.amount = amount;
        InitRefresh();
    }

   public void InitRefresh()
    {
        amountText.text = amount.ToString();
        GameUtil.SetBackground(data.id.ToString(), icon, AssetType.Icon);
        // The factory panel must be registered with the panel manager; its slot field is the
        // currently selected slot number.
        var panelInfo = Hotfix.IO.panelManager.GetPanelInfo(PanelType.TankFactoryPanel);
        TankFactoryPanel panel = panelInfo.container.GetComponent<TankFactoryPanel>();
        // The tank restriction is checked first: an item on unEquipList is disabled whatever slot
        // is selected.
        if (UserData.currentTank.unEquipList.Contains(data.id))
        {
            transform.Find("Icon").GetComponent<Image>().color = Color.grey;
            GetComponent<LongClickButton>().interactable = false;
        }
        else
        {
            // An item is usable only when its slotList contains the selected slot; with no slot
            // selected (0), it is usable only if its slotList contains 0.
            if (!data.slotList.Contains(panel.slot))
            {
                transform.Find("Icon").GetComponent<Image>().color = Color.grey;
                GetComponent<LongClickButton>().interactable = false;
            }
            else
            {
                transform.Find("Icon").GetComponent<Image>().color = Color.white;
                GetComponent<LongClickButton>().interactable = true;
            }
        }
    }

    public void Show()
    {
        Model.IO.tipsWindowManager.CreateTipsWindow("", this.data.name +"\n等级" + this.data.level);
    }
    public void Test()
    {

    }
    public void OnEquip()
    {
        var panelInfo = Hotfix.IO.panelManager.GetPanelInfo(PanelType.TankFactoryPanel);
        TankFactoryPanel panel = panelInfo.container.GetComponent<TankFactoryPanel>();

        // The checks run in order, and each shows a tip and returns before anything changes: tank
        // chosen, tank owned, slot chosen, item not already on the tank, tank allows it, slot
        // allows it.
        if (panel.current == null)
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "您还没有选择改装的坦克");
            return;
        }
        if (!UserData.tankDict.ContainsKey(panel.current.id.ToString()))
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "您还没有此坦克");
            return;
        }
        if (panel.slot == 0)
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "请先选择插槽");
            return;
        }
        
        // This scans every slot, so the same item cannot sit in two slots even when a different
        // slot is selected.
        foreach (var item in UserData.currentTank.equipDict.Values)
        {
            if (item == this.data.id)
            {
                Model.IO.tipsWindowManager.CreateTipsWindow("提示", "已经安装此装备了！");
                return;
            }
        }
        if (UserData.currentTank.unEquipList.Contains(this.data.id))
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "此坦克不支持安装此装备！");
            return;
        }
        if (!this.data.slotList.Contains(panel.slot))
        {
            Model.IO.tipsWindowManager.CreateTipsWindow("提示", "此插槽不支持安装此装备！");
            return;
        }
        // Takes one item from inventory. Example: amount 2 becomes 1 and the entry stays; amount 1
        // becomes 0 and the entry is removed. If the id has no inventory entry, nothing is taken.
        if (UserData.equipIdList.ContainsKey(this.data.id.ToString()))
        {
            UserData.equipIdList[data.id.ToString()]--;
            amount--;
            if (amount <= 0)
            {
                UserData.equipIdList.Remove(data.id.ToString());
            }
        }
        // If the slot is occupied, the old item goes back to inventory, either by raising its
        // count or by adding an entry of 1. Its slot entry is then removed from currentTank and
        // from the tankDict record for that id, each checked separately.
        if (UserData.currentTank.equipDict.ContainsKey(panel.slot.ToString()))
        {
            var oldequipId = UserData.currentTank.equipDict[panel.slot.ToString()];
            if (UserData.equipIdList.ContainsKey(oldequipId.ToString()))
            {
                UserData.equipIdList[oldequipId.ToString()]++;
            }
            else
            {
                UserData.equipIdList.Add(oldequipId.ToString(), 1);
            }
            UserData.currentTank.equipDict.Remove(panel.slot.ToString());
            if (UserData.tankDict[UserData.currentTank.id.ToString()].equipDict.ContainsKey(panel.slot.ToString()))
            {
                UserData.tankDict[UserData.currentTank.id.ToString()].equipDict.Remove(panel.slot.ToString());
                
            }
        }

        panel.equip.SetActive(false);
        panel.information.SetActive(true);

        UserData.currentTank.equipDict.Add(panel.slot.ToString(), data.id);
        // The guard skips the add when the key is already there, since Dictionary.Add throws on a
        // duplicate key.
        if (!UserData.tankDict[UserData.currentTank.id.ToString()].equipDict.ContainsKey(panel.slot.ToString())) //添加到
        {
            UserData.tankDict[UserData.currentTank.id.ToString()].equipDict.Add(panel.slot.ToString(), data.id);

        }
        // Both this entry and the panel are refreshed before saving, so the UI matches the
        // dictionaries that get written.
        InitRefresh();
        panel.InitRefresh();
     
        Hotfix.IO.gamedataManager.SaveUserData("user");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!GetComponent<LongClickButton>().interactable)
        {
            return;
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!GetComponent<LongClickButton>().interactable)
        {
            return;
        }
        var panelInfo = Hotfix.IO.panelManager.GetPanelInfo(PanelType.TankFactoryPanel);
        TankFactoryPanel panel = panelInfo.container.GetComponent<TankFactoryPanel>();
        //将Touch位置(屏幕坐标系) 转换为相对于Canvas(本地坐标系)的位置

        Vector2 localPos;
        // A null camera is what Unity expects for a screen-space overlay canvas when converting
        // the pointer into panel-local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panel.transform as RectTransform, eventData.position, null, out localPos);
        RectTransform rect = null;
        // Only slots 1 to 5 map to a target rectangle.
        switch (panel.slot)
        {
            case 1:
                rect = panel.equip1.transform as RectTransform;
                break;
            case 2:
                rect = panel.equip2.transform as RectTransform;
                break;
            case 3:
                rect = panel.equip3.transform as RectTransform;
                break;
            case 4:
                rect = panel.equip4.transform as RectTransform;
                break;
            case 5:
                rect = panel.equip5.transform as RectTransform;
                break;
        }

        Vector3 v = rect.localPosition;
        // The hit test treats the slot rect as centred on its localPosition, in the same space as
        // the panel. Example: a slot at (100, 0) sized 80x80 accepts x 60..140 and y -40..40.
        if (localPos.x >= v.x - rect.sizeDelta.x / 2 && localPos.x <= v.x + rect.sizeDelta.x / 2 &&
            localPos.y >= v.y - rect.sizeDelta.y / 2 && localPos.y <= v.y + rect.sizeDelta.y / 2)
        {
            Debug.Log(localPos);
            OnEquip();
        }

        // The entry always returns to the equip list content, whether or not an equip happened.
        transform.SetParent(panel.equipContent.transform);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!GetComponent<LongClickButton>().interactable)
        {
            return;
        }
        // Reparenting to the GUI root puts the position set below in that root's local space,
        // matching the converted pointer.
        transform.SetParent(Model.IO.gui.transform);
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, eventData.position, null, out localPos);
        (transform as RectTransform).localPosition = localPos;
    }
}
