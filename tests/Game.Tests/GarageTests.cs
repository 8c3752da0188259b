/*
 * Drives the garage panel through simulated clicks and drags in a freshly booted game, then checks
 * the tank list, tank selection, fitting and removing equipment, and whether each change reaches
 * the stored "user" profile. Each test boots with TestGame.Boot, opens the panel through
 * Garage.Open, acts through Runtime input calls, and asserts on UserData, on fields of the panel
 * and on sprite names. The static Garage helper finds tank buttons and bag items by their data id
 * and renames them so each has a unique path. It drops an item on a numbered slot by dragging it
 * by the offset between the two positions. Saved deserializes the stored profile, so asserts made
 * on it test persistence rather than memory.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        /// <summary>
        /// Path prefix of the garage panel; slots and tabs are children addressed by name, so G +
        /// "5" is slot 5.
        /// </summary>
        const string G = TestGame.Garage;

        [Fact]
        public void GarageMarksTheTanksAndSelectingOneDeploysAndSavesIt()
        {
            TestGame.Boot();
            // Removing key "5" makes tank 5 unowned, which the marks and the click refusal below
            // depend on.
            UserData.tankDict.Remove("5");
            TankFactoryPanel p = Garage.Open();
            // On open the panel shows tank 1, the current tank of the booted profile, by title and
            // by icon sprite "1".
            Assert.Equal("VN-4装甲车【初级】", TestGame.Text(G + "Tank/Text"));
            Assert.Equal("1", p.icon.sprite.name);
            // Deployed tank 1 shows the deployed icon, owned tank 2 a grey star, and unowned tank
            // 5 a black tint.
            Garage.Mark(1, Color.white, "出战中图标");
            Garage.Mark(2, Color.white, "灰星星");
            Garage.Mark(5, Color.black, "灰星星");

            // Clicking an unowned tank raises a tip, and after it is confirmed the current tank is
            // still 1.
            Runtime.Click(Garage.Tank(5));
            Assert.Equal("请先获得此坦克", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Equal(1, UserData.currentTank.id);

            // Selecting owned tank 2 changes the current tank, title and icon, and moves the
            // deployed mark from tank 1 to tank 2.
            Runtime.Click(Garage.Tank(2));
            Assert.Equal(2, UserData.currentTank.id);
            Assert.Equal("VN-4装甲车【中级】", TestGame.Text(G + "Tank/Text"));
            Assert.Equal("2", p.icon.sprite.name);
            Garage.Mark(2, Color.white, "出战中图标");
            Garage.Mark(1, Color.white, "灰星星");
            // The saved profile already holds tank 2, so selection writes the save straight away.
            Assert.Equal(2, Garage.Saved().currentTank.id);

            // Tank 2 stays current while its key is removed; after InitRefresh the test expects a
            // black tint with the bright star.
            UserData.tankDict.Remove("2");
            p.InitRefresh();
            Garage.Mark(2, Color.black, "亮星星");
        }

        [Fact]
        public void TabsSwitchTheViewsAndUpgradeShowsItsTip()
        {
            TestGame.Boot();
            TankFactoryPanel p = Garage.Open();
            // The two tabs are exclusive: each click shows its own view and hides the other.
            Runtime.Click(G + "EquipBtn");
            Assert.True(p.equip.activeSelf);
            Assert.False(p.information.activeSelf);
            Runtime.Click(G + "InformationBtn");
            Assert.False(p.equip.activeSelf);
            Assert.True(p.information.activeSelf);
            // The upgrade button in the information view only shows a tip here.
            Runtime.Click(G + "Tank/Information/Button");
            Assert.Equal("坦克无法升级了", TestGame.Tip());
        }

        [Fact]
        public void ClickingAFilledSlotPutsItsItemBackInTheBag()
        {
            TestGame.Boot();
            // Puts item 3 into slot "5" of tank 1 before opening, so the panel has to draw it when
            // it is built.
            UserData.tankDict["1"].equipDict["5"] = 3;
            TankFactoryPanel p = Garage.Open();
            Image slot5 = p.equip5.transform.Find("Image").GetComponent<Image>();
            Assert.Equal("3", slot5.sprite.name);
            // Clicking a filled slot empties it, and its image goes back to the "+" sprite.
            Runtime.Click(G + "5");
            Assert.Equal("+", slot5.sprite.name);
            // The booted tank 1 also holds item 1 in slot 1, so this click returns it and the bag
            // count rises from 10 to 11; once both slots are empty equipDict is empty, and the
            // equip view opens for the chosen slot.
            Runtime.Click(G + "1");
            Assert.True(p.equip.activeSelf);
            Assert.Equal(11, UserData.equipIdList["1"]);
            Assert.Empty(UserData.tankDict["1"].equipDict);
            Assert.Equal("+", p.equip1.transform.Find("Image").GetComponent<Image>().sprite.name);
            // The unfitting is already in the saved profile, not only in memory.
            Assert.Empty(Garage.Saved().tankDict["1"].equipDict);

            Runtime.Click(Garage.Tank(3));
            // With key "2" gone from the bag, removing tank 3's item 2 has to add the key with
            // count 1 rather than increment it.
            UserData.equipIdList.Remove("2");
            Runtime.Click(G + "1");
            Assert.Equal(1, UserData.equipIdList["2"]);
            Assert.Empty(UserData.currentTank.equipDict);
        }

        [Fact]
        public void DraggingABagItemOntoTheChosenSlotFitsIt()
        {
            TestGame.Boot();
            TankFactoryPanel p = Garage.Open();
            // Clicking slot 2 chooses it; a drop counts only on the chosen slot.
            Runtime.Click(G + "2");
            // Fitting takes one item 3 from the bag (10 to 9), puts 3 in slot "2", switches back
            // to the information view, redraws the slot sprite and saves.
            Garage.DragTo(Garage.Bag(3), 2);
            Assert.Equal(3, UserData.tankDict["1"].equipDict["2"]);
            Assert.Equal(9, UserData.equipIdList["3"]);
            Assert.True(p.information.activeSelf);
            Assert.False(p.equip.activeSelf);
            Assert.Equal("3", p.equip2.transform.Find("Image").GetComponent<Image>().sprite.name);
            Assert.Equal(3, Garage.Saved().tankDict["1"].equipDict["2"]);
        }

        [Fact]
        public void ADropOutsideTheChosenSlotDoesNothing()
        {
            TestGame.Boot();
            TankFactoryPanel p = Garage.Open();
            // Slot 3 is chosen but the item lands on slot 2, so the bag keeps 10 of item 4, slot 3
            // stays empty, the equip view stays open and no tip appears.
            Runtime.Click(G + "3");
            Garage.DragTo(Garage.Bag(4), 2);
            Assert.Equal(10, UserData.equipIdList["4"]);
            Assert.False(UserData.currentTank.equipDict.ContainsKey("3"));
            Assert.True(p.equip.activeSelf);
            Assert.Null(TestGame.Tip());
        }

        [Fact]
        public void FittingOverAnItemReturnsItAndKeepsBothTankRecordsInStep()
        {
            TestGame.Boot();
            // A second boot loads the saved profile, and here currentTank and tankDict["1"] are
            // separate objects, so fitting has to update both.
            TestGame.Boot(newProfile: false);
            Assert.NotSame(UserData.currentTank, UserData.tankDict["1"]);
            // With only one item 3 in the bag, fitting it removes the key instead of leaving a
            // zero.
            UserData.equipIdList["3"] = 1;
            TankFactoryPanel p = Garage.Open();
            Runtime.Click(G + "2");
            Garage.DragTo(Garage.Bag(3), 2);
            Assert.False(UserData.equipIdList.ContainsKey("3"));
            Assert.Equal(3, UserData.currentTank.equipDict["2"]);
            Assert.Equal(3, UserData.tankDict["1"].equipDict["2"]);

            // Fitting item 4 over the occupied slot 2 returns item 3, which comes back with count
            // 1, takes one item 4 (10 to 9), and updates both tank records and the save.
            Runtime.Click(G + "EquipBtn");
            Garage.DragTo(Garage.Bag(4), 2);
            Assert.Equal(1, UserData.equipIdList["3"]);
            Assert.Equal(9, UserData.equipIdList["4"]);
            Assert.Equal(4, UserData.currentTank.equipDict["2"]);
            Assert.Equal(4, UserData.tankDict["1"].equipDict["2"]);
            UserDataInstance saved = Garage.Saved();
            Assert.Equal(4, saved.currentTank.equipDict["2"]);
            Assert.Equal(1, saved.equipIdList["3"]);
        }

        [Fact]
        public void EquipRefusesEachBrokenRuleAndChangesNothing()
        {
            TestGame.Boot();
            TankFactoryPanel p = Garage.Open();
            Runtime.Click(G + "2");
            // Holds on to the selected tank so each rule can be broken in turn and then restored
            // before the next one.
            TankData tank = p.current;

            // With no current tank the drop is refused; Refused checks the tip and dismisses it.
            p.current = null;
            Garage.Refused(Garage.Bag(5), 2, "您还没有选择改装的坦克");
            p.current = tank;
            // The current tank is not in tankDict, so it counts as not owned.
            UserData.tankDict.Remove("1");
            Garage.Refused(Garage.Bag(5), 2, "您还没有此坦克");
            UserData.tankDict.Add("1", tank);
            // Item 1 already sits on this tank, so fitting a second one is refused.
            Garage.Refused(Garage.Bag(1), 2, "已经安装此装备了！");
            // unEquipList holds item ids this tank cannot take.
            tank.unEquipList.Add(5);
            Garage.Refused(Garage.Bag(5), 2, "此坦克不支持安装此装备！");
            tank.unEquipList.Clear();
            // Setting p.slot to 4 directly chooses slot 4, which does not accept item 5.
            p.slot = 4;
            Garage.Refused(Garage.Bag(5), 4, "此插槽不支持安装此装备！");
            // Slot 0 means no slot is chosen; with no slot to drop on, OnEquip is called directly.
            p.slot = 0;
            Garage.Item(5).OnEquip();
            Assert.Equal("请先选择插槽", TestGame.Tip());

            // After every refusal the bag still has 10 of item 5 and the tank only has slot "1".
            Assert.Equal(10, UserData.equipIdList["5"]);
            Assert.Equal(new[] { "1" }, tank.equipDict.Keys.ToArray());
        }

        [Fact]
        public void LongPressOnABagItemShowsItsNameAndLevel()
        {
            TestGame.Boot();
            Garage.Open();
            Runtime.Click(G + "2");
            // Holding the item for 0.3 s shows nothing, and by 0.6 s its name and level tip
            // appears, so the long press fires somewhere between those two times.
            Runtime.Down(Garage.Bag(3));
            Runtime.Step(0.3f);
            Assert.Null(TestGame.Tip());
            Runtime.Step(0.3f);
            Runtime.Up();
            Assert.Equal("手榴弹装备\n等级1", TestGame.Tip());
        }
    }

    /// <summary>
    /// Helpers that find garage controls by data id and drive drags and refusals on the open panel.
    /// </summary>
    static class Garage
    {
        /// <summary>
        /// Clicks the main menu button, then steps 0.1 s so the panel exists before its instance is
        /// looked up.
        /// </summary>
        public static TankFactoryPanel Open()
        {
            Runtime.Click(TestGame.Main + "TankFactoryBtn");
            Runtime.Step(0.1f);
            return TestGame.Panel<TankFactoryPanel>(PanelType.TankFactoryPanel);
        }

        static TankFactoryPanel P => TestGame.Panel<TankFactoryPanel>(PanelType.TankFactoryPanel);

        /// <summary>
        /// The t != null test uses Unity's equality, which skips destroyed buttons; First throws
        /// when no button has the id.
        /// </summary>
        static TankItemBtn TankBtn(int id) =>
            P.content.GetComponentsInChildren<TankItemBtn>().First(t => t != null && t.data.id == id);

        public static string Tank(int id)
        {
            TankItemBtn b = TankBtn(id);
            // Renaming to "T" + id gives the button a unique path that Runtime.Click can address.
            b.name = "T" + id;
            return TestGame.PathOf(b.transform);
        }

        public static void Mark(int id, Color color, string mark)
        {
            TankItemBtn b = TankBtn(id);
            Assert.Equal(color, b.image.color);
            Assert.Equal(mark, b.select.sprite.name);
        }

        /// <summary>
        /// Last picks the final match in hierarchy order when several bag buttons share an id.
        /// </summary>
        public static TankEquipBtn Item(int id) =>
            P.equipContent.GetComponentsInChildren<TankEquipBtn>().Last(t => t != null && t.data.id == id);

        public static string Bag(int id)
        {
            TankEquipBtn b = Item(id);
            b.name = "E" + id;
            return TestGame.PathOf(b.transform);
        }

        /// <summary>
        /// Drags by slot position minus item position; for example, an item at (100, 50) and a slot
        /// at (300, 200) give a drag of (200, 150).
        /// </summary>
        public static void DragTo(string item, int slot)
        {
            Vector3 s = Runtime.FindPath(TestGame.Garage + slot).transform.position;
            Vector3 i = Runtime.FindPath(item).transform.position;
            Runtime.Down(item);
            Runtime.Drag(item, s.x - i.x, s.y - i.y);
            Runtime.Up();
        }

        /// <summary>
        /// Drops, expects exactly this tip, then confirms it so the next step starts with no tip
        /// open.
        /// </summary>
        public static void Refused(string item, int slot, string tip)
        {
            DragTo(item, slot);
            Assert.Equal(tip, TestGame.Tip());
            TestGame.Answer(true);
        }

        /// <summary>
        /// Reads the stored "user" text with Global.LoadData and deserializes it into a new
        /// UserDataInstance.
        /// </summary>
        public static UserDataInstance Saved() =>
            JsonConvert.DeserializeObject<UserDataInstance>(Global.LoadData("user"));
    }
}
