/*
 * Tests of the game's table reading and helper functions, plus tests of tables and fight
 * characters after TestGame.Boot. DataManager.LoadString parses tab-separated text and stores it
 * under a table name, and the Get methods then read from that table. Global supplies random
 * numbers, two-digit strings, saved values and child lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void DataManagerReadsLevelBallAndSkillTables()
        {
            // The fourth line has an empty name. The trailing newline leaves one empty row, so the
            // table has six rows.
            DataManager.LoadString("name\tdifficulty\nA\t1\nB\t2\n\t3\nC\t3\n", "Level90");
            Assert.True(DataManager.GetList("Level90", out List<List<string>> rows));
            Assert.Equal(6, rows.Count);
            // Difficulty indexes the rows past the header. Difficulty 3 lands on the row with the
            // empty name and gives the row before it. In the shorter table, difficulty 7 gives the
            // last row.
            Assert.Equal(new[] { "B", "2" }, DataManager.GetLevelData(90, 2));
            Assert.Equal(new[] { "B", "2" }, DataManager.GetLevelData(90, 3));
            DataManager.LoadString("name\tdifficulty\nA\t1\nB\t2\n", "Level90");
            Assert.Equal(new[] { "B", "2" }, DataManager.GetLevelData(90, 7));
            // The fourth field of level 1, difficulty 2 holds #-separated x_z_count groups. Here
            // that is 3 + 3 + 1 = 7 enemies, which FightTests finds near (40, 10) and (-35, 45).
            Assert.Equal("40_10_3#-35_45_3#0_75_1", DataManager.GetLevelData(1, 2)[3]);

            DataManager.LoadString("1\t10\t1\n2\t20\t2\n3\t30\t3\n", "BallNum");
            // GetBallNum(2) reads 20 from the second column of row 2.
            Assert.Equal((0, 20, 25), (DataManager.GetBallNum(0), DataManager.GetBallNum(2), DataManager.GetBallNum(9)));
            // These are running sums of the third column: 1, 1+2 and 1+2+3.
            Assert.Equal(new[] { 1, 3, 6 }, DataManager.GetBallLevelStar());
            DataManager.LoadString("1\t1\n2\t3\n3\t5\n", "Skill");
            // Skills 1 and 2 unlock at 1 and 3, which are at most 3. Skill 3 needs 5.
            Assert.Equal(new[] { 1, 2 }, DataManager.GetUnlockSkill(3));
        }

        [Fact]
        public void GlobalHelpers()
        {
            var seen = new HashSet<int>();
            // 300 draws must hit both ends, so both bounds of Random are inclusive.
            for (int i = 0; i < 300; i++) seen.Add(Global.Random(1, 3));
            Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(v => v));
            // When the upper bound is below the lower bound, the result is the lower bound.
            Assert.Equal((5, 5), (Global.Random(5, 5), Global.Random(5, 2)));
            Assert.Equal(("07", "12"), (Global.GetNumString("7"), Global.GetNumString("12")));

            // Saves go to the test's own prefs file.
            PlayerPrefs.FilePath = TestGame.Prefs;
            Global.SaveData("partsKey", "v1");
            // A key that was never saved reads as an empty string.
            Assert.Equal(("v1", ""), (Global.LoadData("partsKey"), Global.LoadData("noSuchKey")));

            var r = new GameObject("r");
            var c = new GameObject("c");
            c.transform.SetParent(new GameObject("b").transform);
            c.transform.parent.SetParent(new GameObject("a").transform);
            c.transform.parent.parent.SetParent(r.transform);
            Assert.Same(c, Global.Find3(r, "a", "b", "c"));
            // A missing middle name throws rather than returning null.
            Assert.Throws<System.NullReferenceException>(() => Global.Find3(r, "a", "x", "c"));
        }

        [Fact]
        public void FightCharactersTakeHitsThroughDefAndShieldAndAreRemoved()
        {
            TestGame.Boot();
            TestGame.Fight(1);
            CharacterManager cm = Hotfix.IO.characterManager;
            Assert.NotNull(cm.GetPlayer(UserData.currentTank.id));
            Assert.Equal(5, cm.enemyCharacters.Count);
            EnemyCharacter e = cm.GetEnemy(2);
            int hp = e.data.currentHP;
            // These asserts fit damage equal to the hit minus a defense of 100, floored at zero.
            // The 100 hit does nothing and the 130 hit takes 30.
            e.Hit(100);
            e.Hit(130);
            Assert.Equal(hp - 30, e.data.currentHP);
            e.AddBuff(new Buff { type = BuffType.Dun, Defense = 5000 });
            // With the shield's 5000 added, the defense is 5100, so a 5000 hit does no damage.
            e.Hit(5000);
            Assert.Equal(hp - 30, e.data.currentHP);
            e.RemoveBuff(BuffType.Dun);
            e.Hit(130);
            Assert.Equal(hp - 60, e.data.currentHP);

            cm.RemoveEnemy(2);
            // The enemy is gone one frame after RemoveEnemy. `e == null` uses Unity's Object
            // equality, which counts destroyed objects as null.
            Runtime.Frame();
            Assert.Null(cm.GetEnemy(2));
            Assert.True(e == null);
            Assert.Equal(4, cm.enemyCharacters.Count);
        }

        [Fact]
        public void TablesHoldWhatGarageAndFightsRead()
        {
            TestGame.Boot();
            var skills = SkillMgr.instance.skills;
            Assert.All(EquipTable.equips.Values, e => Assert.Equal(e.skillType, skills[(int)e.skillType].type));
            Assert.Equal(Enumerable.Range(1, 8), skills.Keys.OrderBy(k => k));
            Assert.Equal(Enumerable.Range(1, 18), TankMgr.instance.tanks.Keys.OrderBy(k => k));
            Assert.Equal(Enumerable.Range(1, 6), TankMgr.instance.enemyTanks.Keys.OrderBy(k => k));
            Assert.All(TankMgr.instance.tanks.Values, t => Assert.All(t.equipDict.Values, id => Assert.True(EquipTable.equips.ContainsKey(id))));
            // This is the 5000 that raises the player's defense from 100 to 5100 in FightTests.
            Assert.Equal(5000, skills[(int)SkillType.Hudun].defense);
        }
    }
}
