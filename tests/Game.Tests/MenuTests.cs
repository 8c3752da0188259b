/*
 * Checks the main menu and the screens around it: level selection and its locks, the exchange of
 * barrels for coins, the ad quota and its five-hour reset, random equipment from ads, buying in
 * the arms shop, saving and loading of every profile field, the panel manager's open and clear
 * rules, and the tip window's answers. Each test boots a new profile with TestGame.Boot and drives
 * the UI by path through Runtime.Click. Answers to tip windows go through TestGame.Answer.
 * Persistence is checked by clearing or nulling UserData fields and reloading the "user" save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Path of the scroll content that holds one row per tank in the shop's buy panel.
        /// </summary>
        const string Content = TestGame.Shop + "BuyPanel/Scroll View/Viewport/Content";

        [Fact]
        public void MainMenuPicksLevelsMarksOpenOnesTipsLaterLevelsAndOpensSettings()
        {
            TestGame.Boot();
            // Boot selects level 1, whose task text lists three goals, each followed by a newline.
            Assert.Equal("消灭所有敌人\n剩余血量50%\n消灭Boss\n", TestGame.Text(TestGame.Main + "Info/TaskText"));
            // Each row gives a level point, the title it should show and its task text.
            string[,] picks = { { "2", "第2关 死守阵地", "防守这个区域\n" },
                { "3", "第3关 摧毁雷达站", "摧毁目标\n到达撤离点\n剩余血量60%\n" },
                { "5", "第5关 斩首行动", "解救人质\n剩余血量40%\n消灭Boss\n" }, { "6", "第6关 最后防线", "防守这个区域\n" } };
            for (int i = 0; i < picks.GetLength(0); i++)
            {
                Runtime.Click(TestGame.Main + "Level1/point" + picks[i, 0]);
                Assert.Equal(picks[i, 1], TestGame.Text(TestGame.Main + "Info/TaskName"));
                Assert.Equal(picks[i, 2], TestGame.Text(TestGame.Main + "Info/TaskText"));
            }
            // The last pick is level 6, so the current level follows the last click.
            Assert.Equal(6, UserData.currentLevel);

            // The right arrow is refused with a tip; confirming it leaves no tip open.
            Runtime.Click(TestGame.Main + "RightBtn");
            Assert.Equal("后面的关卡未开放", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Empty(TestGame.Tips());

            Runtime.Click(TestGame.Main + "UP/SetBtn");
            Assert.NotNull(TestGame.Panel<SetPanel>(PanelType.SetPanel));
            // Clicking the mask closes the settings panel, removing both its panel info and its
            // object.
            Runtime.Click("GUI/SetPanel(Clone)/Mask");
            Assert.Null(IO.panelManager.GetPanelInfo(PanelType.SetPanel));
            Assert.Null(Runtime.FindPath("GUI/SetPanel(Clone)"));

            // After saving levelMax 2 and booting from the save, point 2 shows sprite "1" and
            // point 3 has no sprite.
            UserData.levelMax = 2;
            IO.gamedataManager.SaveUserData("user");
            TestGame.Boot(newProfile: false);
            Assert.Equal("1", SpriteOf(TestGame.Main + "Level1/point2/1"));
            Assert.Null(SpriteOf(TestGame.Main + "Level1/point3/1"));
        }

        [Fact]
        public void BarrelsBuyCoinsTenForAHundredInMenuGarageAndShopAndAreRefusedUnderTen()
        {
            TestGame.Boot();
            // One ad in the main menu uses one of the 10 quota (10 to 9); three exchanges add 100
            // each to the starting 1000, giving 1300.
            Barrels(TestGame.Main);
            Assert.Equal(9, UserData.adAmount);
            Runtime.Click(TestGame.Main + "TankFactoryBtn");
            Barrels(TestGame.Garage);
            Runtime.Click(TestGame.Garage + "UP/BackBtn");
            Runtime.Click(TestGame.Main + "ArmsShopBtn");
            Barrels(TestGame.Shop);
            Assert.Equal(1300, UserData.money);
        }

        /// <summary>
        /// Runs the barrel and coin buttons under the top bar at path prefix p.
        /// </summary>
        static void Barrels(string p)
        {
            int money = UserData.money;
            UserData.diamond = 0;
            Runtime.Click(p + "UP/Diamond/Button");
            // With 0 barrels, watching an ad gives 10.
            Assert.Equal("播放广告\n兑换10油桶~", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Equal("10", TestGame.Text(p + "UP/Diamond/Text"));
            // Exchanging 10 barrels gives 100 coins and leaves 0.
            Runtime.Click(p + "UP/Money/Button");
            Assert.Equal("10油桶兑换100金币~", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Equal(0, UserData.diamond);
            Assert.Equal((money + 100).ToString(), TestGame.Text(p + "UP/Money/Text"));

            // With 9 barrels the first answer confirms the exchange question, and the second
            // dismisses the refusal that follows; barrels and money stay the same.
            UserData.diamond = 9;
            Runtime.Click(p + "UP/Money/Button");
            TestGame.Answer(true);
            Assert.Equal("油桶不足10个", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Empty(TestGame.Tips());
            Assert.Equal(9, UserData.diamond);
            Assert.Equal(money + 100, UserData.money);
        }

        [Fact]
        public void MainMenuAdQuotaRunsOutAndComesBackAfterFiveHours()
        {
            TestGame.Boot();
            // With a quota of 1 the first ad spends it, and the next click is refused.
            UserData.adAmount = 1;
            UserData.diamond = 0;
            Runtime.Click(TestGame.Main + "UP/Diamond/Button");
            TestGame.Answer(true);
            Assert.Equal(0, UserData.adAmount);
            Runtime.Click(TestGame.Main + "UP/Diamond/Button");
            Assert.Equal("请过断时间在来观看吧", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Equal(10, UserData.diamond);

            // Seconds since 1970 by the local clock, the same scale as adTime in these asserts.
            long now = Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
            // 60 s short of five hours since adTime, the quota is still 0 after an update step.
            UserData.adTime = now - 5 * 3600 + 60;
            Runtime.Step(0.1f);
            Assert.Equal(0, UserData.adAmount);
            // One second past five hours the quota resets to 10 and adTime moves up to the
            // present.
            UserData.adTime = now - 5 * 3600 - 1;
            Runtime.Step(0.1f);
            Assert.Equal(10, UserData.adAmount);
            Assert.True(UserData.adTime >= now);
        }

        [Fact]
        public void AdGivesARandomEquipmentOfSevenShownInNewEquipPanel()
        {
            TestGame.Boot();
            var got = new HashSet<int>();
            // Over 100 ads every one of the seven equipment ids shows up.
            for (int i = 0; i < 100; i++)
            {
                Runtime.Click(TestGame.Main + "ADBtn");
                Assert.Equal("看广告随机获得一件装备！！", TestGame.Tip());
                TestGame.Answer(true);
                int key = TestGame.Panel<NewEquipPanel>(PanelType.NewEquipPanel).key;
                got.Add(key);
                // The panel shows the rolled item's name and its sprite, which is named by key.
                Assert.Equal(EquipTable.equips[key].name, TestGame.Text("GUI/NewEquipPanel(Clone)/BG/Text"));
                Assert.Equal(key.ToString(), SpriteOf("GUI/NewEquipPanel(Clone)/BG/Image/Image"));
                Runtime.Click("GUI/NewEquipPanel(Clone)/BG");
                Assert.Null(IO.panelManager.GetPanelInfo(PanelType.NewEquipPanel));
            }
            Assert.Equal(Enumerable.Range(1, 7), got.OrderBy(k => k));
            // The booted bag holds 10 of each of the 7 items (70), and 100 ads add 100, so the
            // total is 170, also after a reload.
            Assert.Equal(170, UserData.equipIdList.Values.Sum());
            UserData.equipIdList = null;
            IO.gamedataManager.GetUserData("user");
            Assert.Equal(170, UserData.equipIdList.Values.Sum());
        }

        [Fact]
        public void ShopListsTanksShowsTheSelectedOneAndBuysItWithEachRefusal()
        {
            TestGame.Boot();
            Runtime.Click(TestGame.Main + "ArmsShopBtn");
            Transform list = Runtime.FindPath(Content).transform;
            // The shop lists 18 tanks, and the last row shows the name of tanks[18] in TankMgr.
            Assert.Equal(18, list.childCount);
            Assert.Equal(TankMgr.instance.tanks[18].name, list.GetChild(17).Find("Text").GetComponent<Text>().text);
            Assert.Equal("VN-4装甲车【初级】", TestGame.Text(TestGame.Shop + "BuyPanel/Tank/Text"));

            // Renaming row 4 gives it a unique path to click.
            list.GetChild(4).name = "pick";
            Runtime.Click(Content + "/pick");
            Assert.Equal("m4小型坦克【中级】", TestGame.Text(TestGame.Shop + "BuyPanel/Tank/Text"));
            // The info text has six lines, one of them empty; the buy button shows the price, 999.
            Assert.Equal("2000\n100\n600\n\n10\n0/4", TestGame.Text(TestGame.Shop + "BuyPanel/Tank/Information/Info"));
            Assert.Equal("999", TestGame.Text(TestGame.Shop + "BuyPanel/Tank/Information/TankBuyBtn/Text"));
            Assert.Equal("5", SpriteOf(TestGame.Shop + "BuyPanel/Icon"));

            const string buy = TestGame.Shop + "BuyPanel/Tank/Information/TankBuyBtn";
            // Refusals come in order: tank already owned, then money 998 below the price; buying
            // with exactly 999 leaves 0.
            Runtime.Click(buy);
            Assert.Equal("此坦克已拥有", TestGame.Tip());
            TestGame.Answer(true);
            UserData.tankDict.Remove("5");
            UserData.money = 998;
            Runtime.Click(buy);
            Assert.Equal("资产不足", TestGame.Tip());
            TestGame.Answer(true);
            Assert.False(UserData.tankDict.ContainsKey("5"));
            UserData.money = 999;
            Runtime.Click(buy);
            Assert.Equal("购买成功", TestGame.Tip());
            TestGame.Answer(true);
            Assert.Equal("0", TestGame.Text(TestGame.Shop + "UP/Money/Text"));
            // Nulling tankDict and reloading shows that the purchase and the spent money were
            // saved.
            UserData.tankDict = null;
            IO.gamedataManager.GetUserData("user");
            Assert.True(UserData.tankDict.ContainsKey("5"));
            Assert.Equal(0, UserData.money);

            // The gift bag and buy tabs swap panels; the back button closes the shop and shows the
            // main menu again.
            Runtime.Click(TestGame.Shop + "GiftbagBtn");
            Assert.NotNull(Runtime.FindPath(TestGame.Shop + "GiftbagPanel"));
            Assert.Null(Runtime.FindPath(TestGame.Shop + "BuyPanel"));
            Runtime.Click(TestGame.Shop + "BuyBtn");
            Assert.Null(Runtime.FindPath(TestGame.Shop + "GiftbagPanel"));
            Assert.NotNull(Runtime.FindPath(TestGame.Shop + "BuyPanel"));
            Runtime.Click(TestGame.Shop + "UP/BackBtn");
            Assert.Null(IO.panelManager.GetPanelInfo(PanelType.ArmsShopPanel));
            Assert.NotNull(Runtime.FindPath(TestGame.Main + "FightBtn"));
        }

        [Fact]
        public void GetUserDataLeavesUserDataWithoutASaveAndLoadsEveryFieldOfASave()
        {
            TestGame.Boot();
            UserData.money = 5;
            // Loading a key that has no save changes nothing already in UserData.
            IO.gamedataManager.GetUserData("nothing");
            Assert.Equal(5, UserData.money);
            Assert.Equal(1, UserData.id);

            UserData.id = 7; UserData.currentLevel = 4; UserData.levelMax = 5; UserData.exp = 30; UserData.level = 2;
            UserData.money = 40; UserData.diamond = 50; UserData.adTime = 123456; UserData.adAmount = 3;
            UserData.currentTank = UserData.tankDict["9"];
            UserData.equipIdList["6"] = 2;
            IO.gamedataManager.SaveUserData("user");
            // Clears UserData so that each value read back must come from the save.
            TestGame.ClearUserData();
            IO.gamedataManager.GetUserData("user");
            Assert.Equal(new long[] { 7, 4, 5, 30, 2, 40, 50, 123456, 3 }, new long[] { UserData.id, UserData.currentLevel,
                UserData.levelMax, UserData.exp, UserData.level, UserData.money, UserData.diamond, UserData.adTime, UserData.adAmount });
            Assert.Equal(9, UserData.currentTank.id);
            Assert.Equal(TankMgr.instance.tanks[18].name, UserData.tankDict["18"].name);
            Assert.Equal(2, UserData.equipIdList["6"]);
        }

        [Fact]
        public void ClearPanelLeavesPanelsThatAreNotOpenAndOpenPanelGivesTheOpenOne()
        {
            TestGame.Boot();
            // Clearing a panel that is not open leaves the open main panel alone.
            IO.panelManager.ClearPanel(PanelType.SetPanel);
            Assert.NotNull(IO.panelManager.GetPanelInfo(PanelType.MainPanel));
            Info a = IO.panelManager.OpenPanel(PanelType.SetPanel);
            // Opening an already open panel returns the same Info.
            Assert.Same(a, IO.panelManager.OpenPanel(PanelType.SetPanel));
            IO.panelManager.ClearPanel(PanelType.SetPanel);
            Info b = IO.panelManager.OpenPanel(PanelType.SetPanel);
            Assert.NotSame(a.container, b.container);
            // After clearing, a reopen makes a new container; the old one is gone only after a
            // frame, leaving a single SetPanel.
            Runtime.Frame();
            Assert.True(a.container == null);
            Assert.Single(Model.IO.gui.GetComponentsInChildren<SetPanel>());
        }

        [Fact]
        public void TipsWindowAnswersTrueOnOkAndFalseOnCancelThenClosesEvenWhenPaused()
        {
            TestGame.Boot();
            var answers = new List<bool>();
            // Time is paused to show that the window still answers and closes; the finally block
            // restores time even when an assert fails.
            Time.timeScale = 0;
            try
            {
                foreach (bool ok in new[] { true, false })
                {
                    // Each answer reaches OnComplete in order: true for OK, false for cancel.
                    Model.IO.tipsWindowManager.CreateTipsWindow("T", "C", "Y", "N").OnComplete(answers.Add);
                    Assert.Equal("Y", TestGame.Text("GUI/TipsWindow(Clone)/OK/Text"));
                    TestGame.Answer(ok);
                    Assert.Empty(TestGame.Tips());
                }
            }
            finally { Time.timeScale = 1; }
            Assert.Equal(new[] { true, false }, answers);

            // Cancelling the exchange keeps money at the starting 1000.
            Runtime.Click(TestGame.Main + "UP/Money/Button");
            TestGame.Answer(false);
            Assert.Empty(TestGame.Tips());
            Assert.Equal(1000, UserData.money);
        }

        /// <summary>
        /// Returns null when the Image has no sprite, otherwise the sprite's name.
        /// </summary>
        static string SpriteOf(string path)
        {
            Sprite s = Runtime.FindPath(path).GetComponent<Image>().sprite;
            return s == null ? null : s.name;
        }
    }
}
