/*
 * End-to-end fight tests. Start boots the game, equips skills 1 to 7, opens a level and renames
 * each skill button "S" plus its skill number, so Joys paths can reach the buttons. Runtime.Down,
 * Drag and Up work the on-screen sticks, and Step and Frame advance time. Enemy pins a chosen
 * enemy in place with its AI off, so range and damage checks depend only on where the test puts
 * it. Asserts read the character manager, the health bars and the skill areas.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using State = EnemyCharacter.MonsterState;

namespace Game.Tests
{
    public class FightTests
    {
        /// <summary>
        /// This is the parent path of the skill buttons that Start renames.
        /// </summary>
        const string Joys = "GUI/SkillPanel(Clone)/Joys/";

        [Fact]
        public void FightStartsWithTheChosenDifficultysTanksBarsTasksAndSticks()
        {
            FightPanel fp = Start(1, 2);
            Assert.Equal("2", Global.LoadData("difficult"));
            Assert.Equal("1", SceneManager.GetActiveScene().name);
            List<EnemyCharacter> enemies = Enemies();
            // The level table row gives groups of 3, 3 and 1, for 7 enemies.
            Assert.Equal(7, enemies.Count);
            Assert.Equal(3, enemies.Count(e => Vector3.Distance(e.transform.position, new Vector3(40, 0, 10)) < 9));
            Assert.Equal(3, enemies.Count(e => Vector3.Distance(e.transform.position, new Vector3(-35, 0, 45)) < 9));
            Assert.Equal(Vector3.zero, fp.player.transform.position);
            Assert.Same(fp.player.transform, Camera.main.GetComponent<Hotfix.SmoothFoolow3D>().target);

            Follow[] bars = Bars();
            // There is one bar for each of the 7 enemies and one for the player. Only the enemies'
            // bars are red.
            Assert.Equal(8, bars.Length);
            Assert.All(bars.Where(b => b.character != fp.player), b => Assert.Equal(Color.red, Fill(b)));
            Assert.NotEqual(Color.red, Fill(bars.Single(b => b.character == fp.player)));

            Transform tasks = fp.transform.Find("taskList");
            Assert.Equal(new[] { "任务", "消灭所有敌人", "剩余血量50%", "消灭Boss" },
                tasks.Cast<Transform>().Select(t => t.GetComponent<Text>().text));
            // Skill 2 gets no button. Instead it becomes the SkillJiQiang component and the
            // kaihuo1 gun, which fires by itself in the machine-gun test.
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 7 }, Runtime.FindPath(Joys.TrimEnd('/')).transform.Cast<Transform>()
                .Select(t => (int)t.GetComponent<SkillButton>().skill.type).OrderBy(t => t));
            Assert.NotNull(fp.player.GetComponent<SkillJiQiang>());
            Assert.NotNull(fp.player.transform.Find("2(Clone)/kaihuo1"));
        }

        [Fact]
        public void StickMovesTheTankTurnedByTheCameraAndTheCameraFollows()
        {
            FightPanel fp = Start();
            Transform p = fp.player.transform;
            Runtime.Down("GUI/FightPanel(Clone)/Joy", 100, 0);
            // Holding the stick right for one second moves the tank about 10 units along +x.
            Runtime.Step(1);
            Assert.InRange(p.position.x, 9.5f, 11f);
            Assert.Equal(0, p.position.z, 2);
            // Turning the camera by 90 degrees turns the same stick push toward -z.
            fp.sm.angleX = 90;
            Runtime.Step(1);
            Assert.InRange(p.position.z, -11f, -9.5f);
            Runtime.Up();
            Vector3 at = p.position;
            Runtime.Step(2);
            Assert.Equal(at, p.position);
            // After the tank stops, the camera settles within 1 unit of the tank plus (-30, 25,
            // 0).
            Assert.True(Vector3.Distance(Camera.main.transform.position, at + new Vector3(-30, 25, 0)) < 1);
        }

        [Fact]
        public void CannonShellHitsTheAimedEnemyOnceACooldownAndTheSecondHitKillsIt()
        {
            Start();
            // Every other enemy is moved to z = 100 + 10·id, out of reach, so the shell can only
            // hit enemy 1.
            foreach (EnemyCharacter other in Enemies()) Enemy(other.data.id, new Vector3(0, 0, 100 + 10 * other.data.id));
            EnemyCharacter e = Enemy(1, new Vector3(35, 0, 0));
            int bars = Bars().Length;
            Fire(1, 100, 0);
            Runtime.Step(1.5f);
            // Enemies start with 1000 HP, and one shell takes 600.
            Assert.Equal(400, e.data.currentHP);
            Fire(1, 100, 0);
            // A second shot right away launches no shell because the cannon is still cooling down.
            Assert.Empty(Object.FindObjectsOfType<BulletBaili>());
            Runtime.Step(0.6f);
            // This shot comes 2.1 s after the first, and its 600 kills the 400 left.
            Fire(1, 100, 0);
            Runtime.Step(1.5f);
            Assert.True(e == null);
            Assert.False(Hotfix.IO.characterManager.enemyCharacters.ContainsKey(1));
            // The explosion effect sits at the enemy's x.
            Assert.Equal(35, GameObject.Find("hedan2(Clone)").transform.position.x, 1);
            Assert.Equal(bars - 1, Bars().Length);
        }

        [Fact]
        public void GrenadeLastingFireAndAirStrikeActAroundTheAimedPoint()
        {
            Start();
            // With the player at the origin, the aim test's numbers (75 stick units give 15, and
            // the aim stops at 30) put the grenade at x = 30. That is 5 from nearBlast and 14 from
            // pastBlast.
            EnemyCharacter nearBlast = Enemy(1, new Vector3(35, 0, 0)), pastBlast = Enemy(2, new Vector3(44, 0, 0));
            EnemyCharacter inZone = Enemy(3, new Vector3(0, 0, 38)), pastZone = Enemy(4, new Vector3(0, 0, 52));
            // The huge HP keeps this enemy alive through every tick, so the ticks can be counted.
            inZone.data.hp = inZone.data.currentHP = 100000;
            Fire(3, 150, 0);
            Fire(6, 0, 150);
            Fire(4, 0, 150);
            Runtime.Step(0.4f);
            // Nothing in the zone has a Rigidbody yet at 0.4 s, but one appears by 0.7 s, and only
            // on the enemy inside the zone.
            Assert.Null(inZone.GetComponent<Rigidbody>());
            Runtime.Step(0.3f);
            Assert.NotNull(inZone.GetComponent<Rigidbody>());
            Assert.Null(pastZone.GetComponent<Rigidbody>());
            Assert.Equal(400, nearBlast.data.currentHP);
            Assert.Equal(1000, pastBlast.data.currentHP);
            Runtime.Step(3.8f);
            // After 4.5 s the damage is 1 to 16 ticks of 510. After 7.5 s it is exactly 17 ticks.
            Assert.InRange(100000 - inZone.data.currentHP, 510, 16 * 510);
            Runtime.Step(3);
            Assert.Equal(100000 - 17 * 510, inZone.data.currentHP);
            Assert.Equal(1000, pastZone.data.currentHP);
        }

        [Fact]
        public void MachineGunShootsAnEnemyInRangeAndTheFlameBurnsWhatIsAheadWhileHeld()
        {
            PlayerCharacter p = Start().player;
            GameObject gun = p.transform.Find("2(Clone)/kaihuo1").gameObject;
            Runtime.Step(0.5f);
            // With no enemy near, the gun object stays inactive.
            Assert.False(gun.activeSelf);
            EnemyCharacter ahead = Enemy(1, new Vector3(10, 0, 0)), aside = Enemy(2, new Vector3(0, 0, 40));
            Runtime.Step(1);
            Assert.True(gun.activeSelf);
            // The gun hits the enemy 10 ahead for 5 to 15 in one second.
            Assert.InRange(ahead.data.currentHP, 985, 995);

            // This moves the second enemy beside the tank, out of the flame's path.
            aside.transform.position = new Vector3(0, 0, 10);
            int before = ahead.data.currentHP, asideBefore = aside.data.currentHP;
            Runtime.Down(Joys + "S5", 100, 0);
            Assert.Single(p.GetComponentsInChildren<BulletFire>());
            Runtime.Step(0.4f);
            // In 0.4 s the flame takes about 510 from the enemy ahead, plus a few gun hits.
            Assert.InRange(before - ahead.data.currentHP, 510, 520);
            Runtime.Up();
            Runtime.Step(1);
            Assert.Empty(Object.FindObjectsOfType<BulletFire>());
            // After release the flame object is gone and adds almost nothing more. The side enemy
            // loses at most 20, which allows gun hits but no flame damage.
            Assert.InRange(before - ahead.data.currentHP, 510, 530);
            Assert.InRange(asideBefore - aside.data.currentHP, 0, 20);
        }

        [Fact]
        public void ShieldRaisesDefenseForItsTimeThenDropsItAndTheBubble()
        {
            PlayerCharacter p = Start().player;
            Fire(7, 0, 0);
            // The tank's defense of 100 plus the shield skill's 5000.
            Assert.Equal(5100, p.data.def);
            Assert.NotNull(p.transform.Find("dun(Clone)"));
            Runtime.Step(8);
            Assert.Equal(5100, p.data.def);
            // The shield and its bubble outlast 8 s but are gone by 11 s.
            Runtime.Step(3);
            Assert.Equal(100, p.data.def);
            Assert.Null(p.transform.Find("dun(Clone)"));
        }

        [Fact]
        public void EnemyRestsFarAwayChasesIntoRangeAndItsCannonHitsThePlayer()
        {
            PlayerCharacter p = Start().player;
            // Before any contact, each enemy is resting, checking or walking.
            Assert.All(Enemies(), e => Assert.Contains(e.currentState, new[] { State.STAND, State.CHECK, State.WALK }));
            EnemyCharacter e = Hotfix.IO.characterManager.GetEnemy(1);
            foreach (EnemyCharacter other in Enemies().Where(o => o != e)) Enemy(other.data.id, new Vector3(0, 0, 100 + 10 * other.data.id));
            // Only the cannon, which every enemy has first, so its attack is the cannon's.
            var skills = (List<Skill>)typeof(EnemyCharacter).GetField("skills", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
            skills.RemoveRange(1, skills.Count - 1);
            // At 25.2 units and facing the player, the enemy chases rather than attacks.
            e.transform.position = new Vector3(0, 0, 25.2f);
            e.transform.LookAt(p.transform);
            Runtime.Frame();
            Assert.Equal(State.CHASE, e.currentState);
            Runtime.Step(2.8f, realTime: true);
            Assert.Equal(State.Attack, e.currentState);
            // The player starts with 2000 HP and loses 250 to 290 to the cannon.
            Assert.InRange(2000 - p.data.currentHP, 250, 290);
        }

        [Fact]
        public void DefendLevelSendsTheNextChaseWaveEvery15Seconds()
        {
            FightPanel fp = Start(2);
            // Level 2 is a defend level with a 130-second timer.
            Assert.Equal("防御时间: 130秒", fp.transform.Find("DefendBack/Text").GetComponent<Text>().text);
            Assert.Equal(2, Enemies().Count);
            Runtime.Step(1);
            Assert.All(Enemies(), e => Assert.Equal(State.CHASE, e.currentState));
            // By 15 s a second wave of 2 enemies appears, already chasing, near (-50, 0, 0).
            Runtime.Step(14);
            List<EnemyCharacter> all = Enemies();
            Assert.Equal(4, all.Count);
            Assert.All(all, e => Assert.True(e.data.isChase));
            Assert.Equal(2, all.Count(e => Vector3.Distance(e.transform.position, new Vector3(-50, 0, 0)) < 9));
        }

        [Fact]
        public void AimIsTheStickOnTheGroundTurnedByTheCameraWithinTheOuterCircle()
        {
            FightPanel fp = Start();
            Transform p = fp.player.transform;
            p.position = new Vector3(5, 0, 5);
            p.rotation = Quaternion.Euler(0, 90, 0);
            SkillArea grenade = Area(3), strike = Area(4), cannon = Area(1);
            Runtime.Down(Joys + "S3", 300, 0);
            // With no camera turn, a stick push of 300 to the right puts the aim 30 along +x from
            // the tank at (5, 0, 5).
            AssertNear(new Vector3(35, 0, 5), grenade.GetInnerCirclePosition());
            Runtime.Drag(Joys + "S3", -300, 75);
            // Dragging by (-300, 75) leaves the stick at (0, 75), which puts the aim 15 along +z.
            AssertNear(new Vector3(5, 0, 20), grenade.GetInnerCirclePosition());
            fp.sm.angleX = 90;
            // With the camera at 90 degrees, the same stick-up push points along +x.
            AssertNear(new Vector3(20, 0, 5), grenade.GetInnerCirclePosition());
            AssertNear(Vector3.right, grenade.GetCubeDir());
            Runtime.Up();

            p.rotation = Quaternion.Euler(0, 180, 0);
            Runtime.Down(Joys + "S4", 0, 0);
            // A stick left at zero aims the strike along the tank's facing, here 180 degrees (-z).
            AssertNear(Vector3.back, strike.GetCubeDir());
            Runtime.Up();

            Runtime.Down(Joys + "S1", 0, 100);
            // The camera is still at 90 degrees, so stick-up is +x. The shell direction is +x
            // turned by a random spread of at most 3 degrees.
            Vector3 dir = cannon.GetBailiDir(out float spread);
            Assert.InRange(spread, -3f, 3f);
            AssertNear(Quaternion.Euler(0, spread, 0) * Vector3.right, dir);
            Runtime.Up();
        }

        static FightPanel Start(int level = 1, int difficulty = 1)
        {
            TestGame.Boot();
            // Equipment slots "1" to "7" get equip ids 1 to 7, so every skill is on the tank.
            for (int i = 1; i <= 7; i++) UserData.currentTank.equipDict[i.ToString()] = i;
            FightPanel fp = TestGame.Fight(level, difficulty);
            // Button names become S1, S3 and so on, which the Joys paths use.
            foreach (SkillButton b in Object.FindObjectsOfType<SkillButton>()) b.name = "S" + (int)b.skill.type;
            return fp;
        }

        // A target that stays put: its AI and walk stopped, so it neither moves nor shoots back.
        static EnemyCharacter Enemy(int id, Vector3 pos)
        {
            EnemyCharacter e = Hotfix.IO.characterManager.GetEnemy(id);
            // Disabling the script stops the enemy's AI, and stopping its NavMeshAgent stops its
            // walking.
            e.enabled = false;
            e.GetComponent<NavMeshAgent>().isStopped = true;
            e.transform.position = pos;
            return e;
        }

        static void Fire(int skill, float dx, float dy)
        {
            // This is a tap: the stick is pressed at the offset and released at once, which fires
            // the skill aimed there.
            Runtime.Down(Joys + "S" + skill, dx, dy);
            Runtime.Up();
        }

        static SkillArea Area(int skill) => Runtime.FindPath(Joys + "S" + skill).GetComponent<SkillArea>();
        static List<EnemyCharacter> Enemies() => Hotfix.IO.characterManager.enemyCharacters.Values.Cast<EnemyCharacter>().ToList();
        /// <summary>
        /// The health bars are the Follow components under the GUI.
        /// </summary>
        static Follow[] Bars() => Model.IO.gui.GetComponentsInChildren<Follow>();
        static Color Fill(Follow f) => f.transform.Find("Slider/Fill Area/Fill").GetComponent<Image>().color;
        static void AssertNear(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got);
    }
}
