/*
 * Plays fight levels from start to result: it boots, places scene objects with Runtime.AddToScene,
 * starts a level with TestGame.Fight, then moves the player and advances time with Runtime.Step.
 * Afterwards it checks the TaskPanel's win flag, which stars are lit, the star texts, rewards, the
 * saved profile, and the return to the menu. Player looks up the player character for the current
 * tank on each access, so it follows a restarted fight. The tests cover boss, defend, crystal with
 * a timed escape, hostage rescue, revive by ad, and the minimap and leave button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GoalTests
    {
        const string Task = "GUI/TaskPanel(Clone)/";

        /// <summary>
        /// Looked up on each access, so after a retry it returns the new fight's player.
        /// </summary>
        static PlayerCharacter Player => Hotfix.IO.characterManager.GetPlayer(UserData.currentTank.id);

        /// <summary>
        /// Null while no result panel is open, which the tests use to assert that no result has
        /// appeared yet.
        /// </summary>
        static TaskPanel Result => TestGame.Panel<TaskPanel>(PanelType.TaskPanel);

        /// <summary>
        /// Passes def + hp to Hit; the tests rely on this costing exactly hp health. For example,
        /// def 10 and hp 50 call Hit(60).
        /// </summary>
        static void Hurt(PlayerCharacter p, int hp) => p.Hit(p.data.def + hp);

        /// <summary>
        /// Star i counts as lit when its "Gray" child is missing; returns flags for stars 1 to 3.
        /// </summary>
        static bool[] Lit() => Enumerable.Range(1, 3).Select(i => Runtime.FindPath(Task + "WinPanel/Star" + i + "/Gray") == null).ToArray();

        static string[] StarTexts() => Enumerable.Range(1, 3).Select(i => TestGame.Text(Task + "WinPanel/Star" + i + "/Text")).ToArray();

        /// <summary>
        /// True only when none of the four fight panel types has panel info left.
        /// </summary>
        static bool NoFightPanels() => new[] { PanelType.FightPanel, PanelType.SkillPanel, PanelType.TaskPanel, PanelType.MiniMapPanel }
            .All(t => Hotfix.IO.panelManager.GetPanelInfo(t) == null);

        [Fact]
        public void BossKillWinsWithRewardsStarsUnlockAndBackToMenu()
        {
            TestGame.Boot();
            // Level 1 gets a boss point at z 30 and a wall and a door at z 20.
            Runtime.AddToScene("1", "BossPoint", new Vector3(0, 0, 30), null);
            Runtime.AddToScene("1", "PlayerWall", new Vector3(0, 0, 20), null);
            Runtime.AddToScene("1", "Door", new Vector3(0, 0, 20), null);
            // Starting from levelMax 0, the win has to raise it to 1.
            UserData.levelMax = 0;
            TestGame.Fight(1);
            GameObject boss = Runtime.FindPath("Boss");
            Assert.NotNull(boss);
            // After 2.2 s the boss is still inactive and no door exists.
            Runtime.Step(2.2f);
            Assert.False(boss.activeSelf);
            Assert.Null(Runtime.FindPath("Door"));
            // Moving the player to z 27, near the boss point, activates the boss, raises the door
            // and removes the boss point.
            Player.transform.position = new Vector3(0, 0, 27);
            Runtime.Step(0.6f);
            Assert.True(boss.activeSelf);
            Assert.NotNull(Runtime.FindPath("Door"));
            Assert.Null(Runtime.FindPath("BossPoint"));

            // Losing half of hp plus one leaves less than 50%, so the health star stays grey.
            Hurt(Player, Player.data.hp / 2 + 1);
            EnemyCharacter ec = boss.GetComponent<EnemyCharacter>();
            // Hitting for def plus current HP kills the boss; only the boss star is lit.
            ec.Hit(ec.data.def + ec.data.currentHP);
            Runtime.Step(0.6f);
            Assert.True(Result.isWin);
            Assert.Equal(new[] { false, false, true }, Lit());
            Assert.Equal(new[] { "消灭所有敌人", "剩余血量50%", "消灭Boss" }, StarTexts());
            // The win pays 1500 money and 100 exp, reaches level 2 and sets levelMax to 1.
            Assert.Equal((1500, 100, 2, 1), (UserData.money, UserData.exp, UserData.level, UserData.levelMax));
            // Zeroing money and reloading from the save brings back 1500, so the reward was saved.
            UserData.money = 0;
            Hotfix.IO.gamedataManager.GetUserData("user");
            Assert.Equal((1500, 1), (UserData.money, UserData.levelMax));

            // Going back loads the Login scene with the main panel, closes every fight panel and
            // restores timeScale 1.
            Runtime.Click(Task + "BackBtn");
            Runtime.Step(0.1f);
            Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.NotNull(TestGame.Panel<MainPanel>(PanelType.MainPanel));
            Assert.True(NoFightPanels());
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void DefendCountdownWinsWithHpStars()
        {
            TestGame.Boot();
            TestGame.Fight(6);
            // Level 6 is a defend level whose countdown starts at 130 seconds.
            Assert.Equal("防御时间: 130秒", TestGame.Text("GUI/FightPanel(Clone)/DefendBack/Text"));
            // Losing 30% leaves 70%, which lights the 60% star but not the 90% star.
            Hurt(Player, Player.data.hp * 3 / 10);
            // A huge def keeps the player from being hurt further during the wait.
            Player.data.def = 100000;
            // No result at 125 s, and a win by 137 s.
            Runtime.Step(125f);
            Assert.Null(Result);
            Runtime.Step(12f);
            Assert.True(Result.isWin);
            Assert.Equal(new[] { true, true, false }, Lit());
            Assert.Equal(new[] { "防守这个区域", "剩余血量60%", "剩余血量90%" }, StarTexts());
        }

        [Fact]
        public void CrystalStartsTimedRunThatLosesByTimeThenRetryWinsAtLeavePoint()
        {
            TestGame.Boot();
            // The crystal needs a SphereCollider; the leave point is far away at (-60, 0, -60).
            Runtime.AddToScene("3", "Crystal", new Vector3(0, 0, 50), "Crystal", "SphereCollider");
            Runtime.AddToScene("3", "LeavePoint", new Vector3(-60, 0, -60), null);
            FightPanel fp = TestGame.Fight(3);
            Transform list = Runtime.FindPath("GUI/FightPanel(Clone)/taskList").transform;
            Runtime.Step(2.2f);
            Player.data.def = 100000;
            Assert.Equal(4, list.childCount);
            Crystal crystal = Runtime.FindPath("Crystal").GetComponent<Crystal>();
            // 60 damage leaves the crystal standing; 40 more (100 in all) destroys it, and crystal
            // == null uses Unity's destroyed check.
            crystal.Hit(60);
            Runtime.Step(0.3f);
            Assert.Equal((4, false), (list.childCount, crystal == null));
            crystal.Hit(40);
            Runtime.Step(0.3f);
            Assert.True(crystal == null);
            // Destroying the crystal adds a fifth task row, a countdown that starts green at 89
            // seconds.
            UnityEngine.UI.Text row = list.GetChild(4).GetComponent<UnityEngine.UI.Text>();
            Assert.Equal("<color=#22FF00>89</color> 秒内到达撤离点", row.text);
            // The row turns yellow after 50 s and red after 70 s; at 95 s the time is past 89 and
            // the level is lost.
            Runtime.Step(50f);
            Assert.Contains("yellow", row.text);
            Runtime.Step(20f);
            Assert.Contains("red", row.text);
            Assert.Null(Result);
            Runtime.Step(25f);
            Assert.False(Result.isWin);
            Assert.NotNull(Runtime.FindPath(Task + "LosePanel"));
            Assert.Null(Runtime.FindPath(Task + "WinPanel"));

            // Retrying builds a new FightPanel, closes the result and resets timeScale to 1.
            Runtime.Click(Task + "AgainBtn");
            Runtime.Step(0.2f);
            FightPanel again = TestGame.Panel<FightPanel>(PanelType.FightPanel);
            Assert.True(again != null && again != fp);
            Assert.Null(Result);
            Assert.Equal(1f, Time.timeScale);
            Runtime.Step(2.2f);
            Runtime.FindPath("Crystal").GetComponent<Crystal>().Hit(100);
            Runtime.Step(0.3f);
            // (-50, 0, -50) lies about 14.1 from the leave point, close enough to win with all
            // three stars.
            Player.transform.position = new Vector3(-50, 0, -50);
            Runtime.Step(0.3f);
            Assert.True(Result.isWin);
            Assert.Equal(new[] { true, true, true }, Lit());
            Assert.Equal(6, UserData.levelMax);
        }

        [Fact]
        public void HostageRunsToPlayerAtItsPointAndLeavePointWinsWithin30()
        {
            TestGame.Boot();
            // The hostage needs an Animator; its point is at z 10 and the leave point at z -60.
            Runtime.AddToScene("4", "Hostage", new Vector3(0, 0, 20), null, "Animator");
            Runtime.AddToScene("4", "HostagePoint", new Vector3(0, 0, 10), null);
            Runtime.AddToScene("4", "LeavePoint", new Vector3(0, 0, -60), null);
            TestGame.Fight(4);
            GameObject hostage = Runtime.FindPath("Hostage");
            Runtime.Step(2.5f);
            Assert.True(hostage.activeSelf);
            // Standing at z 6 near the hostage point makes the hostage move toward the player (z
            // below 20), and 1.5 s later it is deactivated as rescued.
            Player.transform.position = new Vector3(0, 0, 6);
            Runtime.Step(0.6f);
            Assert.True(hostage.activeSelf);
            Assert.True(hostage.transform.position.z < 20);
            Runtime.Step(1.5f);
            Assert.False(hostage.activeSelf);

            // The leave point is at z -60, so z -29 (31 away) gives no result and z -31 (29 away)
            // wins, the "within 30" of the name.
            Player.transform.position = new Vector3(0, 0, -29);
            Runtime.Step(0.5f);
            Assert.Null(Result);
            Player.transform.position = new Vector3(0, 0, -31);
            Runtime.Step(0.3f);
            Assert.True(Result.isWin);
            // Enemies are not all cleared, so the first star stays grey.
            Assert.Equal(new[] { false, true, true }, Lit());
            Assert.Equal(new[] { "消灭所有敌人", "解救人质", "到达撤离点" }, StarTexts());
        }

        [Fact]
        public void DeathAsksToReviveByAdElseLoses()
        {
            TestGame.Boot();
            TestGame.Fight(1);
            // Records the ad count so only ads shown during this test are counted.
            int ads = Model.IO.adManager.rewardAdsShown;
            // Losing all hp asks for a revive and pauses time at timeScale 0.
            Hurt(Player, Player.data.hp);
            Assert.Equal("是否看广告复活？？", TestGame.Tip());
            Assert.Equal(0f, Time.timeScale);
            // Accepting restores full hp, counts one ad and resumes time.
            TestGame.Answer(true);
            Assert.Equal((Player.data.hp, ads + 1, 1f), (Player.data.currentHP, Model.IO.adManager.rewardAdsShown, Time.timeScale));
            Assert.Null(Result);

            // A second death that is declined ends in the lose panel without showing another ad.
            Hurt(Player, Player.data.hp + 50);
            TestGame.Answer(false);
            Runtime.Step(0.1f);
            Assert.False(Result.isWin);
            Assert.NotNull(Runtime.FindPath(Task + "LosePanel"));
            Assert.Equal(ads + 1, Model.IO.adManager.rewardAdsShown);
        }

        [Fact]
        public void MiniMapOpensACameraAboveThePlayerAndReturnAsksFirst()
        {
            TestGame.Boot();
            TestGame.Fight(1);
            // The minimap camera sits above the player at the same x and z and at height 60.
            Player.transform.position = new Vector3(3, 0, 4);
            Runtime.Click("GUI/FightPanel(Clone)/miniMapButton");
            Runtime.Step(0.1f);
            MiniMapPanel mm = TestGame.Panel<MiniMapPanel>(PanelType.MiniMapPanel);
            GameObject cam = mm.miniMapCamera.gameObject;
            Assert.Equal(new Vector3(3, 60, 4), cam.transform.position);
            // Clicking the background closes the panel and destroys its camera.
            Runtime.Click("GUI/MiniMapPanel(Clone)/BG");
            Runtime.Step(0.1f);
            Assert.Null(TestGame.Panel<MiniMapPanel>(PanelType.MiniMapPanel));
            Assert.True(cam == null);

            // The leave button asks first; cancelling keeps the fight and closes the tip.
            Runtime.Click("GUI/FightPanel(Clone)/SetBtn");
            Assert.Equal("确定要返回游戏吗", TestGame.Tip());
            TestGame.Answer(false);
            Runtime.Step(0.1f);
            Assert.NotNull(TestGame.Panel<FightPanel>(PanelType.FightPanel));
            Assert.Empty(TestGame.Tips());
            Runtime.Click("GUI/FightPanel(Clone)/SetBtn");
            TestGame.Answer(true);
            Runtime.Step(0.1f);
            Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.NotNull(TestGame.Panel<MainPanel>(PanelType.MainPanel));
            Assert.True(NoFightPanels());
        }
    }
}
