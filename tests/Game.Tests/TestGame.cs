using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the start does (scene "Login" with Model.Init), on a profile file of the tests' own.
    /// </summary>
    static class TestGame
    {
        public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "tankgame-tests", "playerprefs.json");
        public const string Main = "GUI/MainPanel(Clone)/BG/";
        public const string Garage = "GUI/TankFactoryPanel(Clone)/BG/";
        public const string Shop = "GUI/ArmsShopPanel(Clone)/BG/";

        /// <summary>
        /// A new process: the game's statics as the runtime starts them, then the boot to the main menu.
        /// </summary>
        public static void Boot(bool newProfile = true)
        {
            if (newProfile && File.Exists(Prefs))
            {
                File.Delete(Prefs);
            }
            PlayerPrefs.FilePath = Prefs;
            ClearUserData();
            Runtime.Boot("Login", typeof(Model.Init));
            Runtime.Step(0.3f);
        }

        /// <summary>
        /// UserData as a new process has it.
        /// </summary>
        public static void ClearUserData()
        {
            UserData.id = UserData.currentLevel = UserData.levelMax = UserData.exp = UserData.level = 0;
            UserData.money = UserData.diamond = UserData.adAmount = 0;
            UserData.adTime = 0;
            UserData.currentTank = null;
            UserData.tankDict = null;
            UserData.equipIdList = null;
        }

        public static T Panel<T>(PanelType type) where T : Component
        {
            return Hotfix.IO.panelManager.GetPanelInfo(type)?.container.GetComponent<T>();
        }

        public static string Text(string path)
        {
            return Runtime.FindPath(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// The content of the newest open tips window, or null.
        /// </summary>
        public static string Tip()
        {
            TipsWindow tw = Tips().LastOrDefault();
            return tw == null ? null : tw.transform.Find("Content").GetComponent<Text>().text;
        }

        public static List<TipsWindow> Tips()
        {
            return Model.IO.gui.GetComponentsInChildren<TipsWindow>().Where(t => t != null).ToList();
        }

        /// <summary>
        /// Answers the newest tips window with OK or Cancel.
        /// </summary>
        public static void Answer(bool ok)
        {
            TipsWindow tw = Tips().Last();
            Runtime.Click(PathOf(tw.transform) + (ok ? "/OK" : "/Cancel"));
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// Picks the level and difficulty in the main menu and starts the fight, then lets it set up.
        /// </summary>
        public static FightPanel Fight(int level, int difficulty = 1)
        {
            Runtime.Click(Main + "Level1/point" + level);
            Runtime.Click(Main + "Info/Down/Toggle" + difficulty);
            Runtime.Click(Main + "FightBtn");
            Runtime.Step(0.2f);
            return Panel<FightPanel>(PanelType.FightPanel);
        }
    }
}
