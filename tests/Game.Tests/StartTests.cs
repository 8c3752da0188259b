/*
 * Checks that a first boot creates and saves a default profile, and that a later boot keeping the
 * prefs file reloads saved changes.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunMakesAndSavesTheProfileAndALaterRunLoadsIt()
        {
            TestGame.Boot();
            Assert.Equal("1000", TestGame.Text(TestGame.Main + "UP/Money/Text"));
            Assert.Equal("第1关 边境突袭", TestGame.Text(TestGame.Main + "Info/TaskName"));
            Assert.Contains("\"user\"", File.ReadAllText(TestGame.Prefs));

            UserData.money = 1234;
            Hotfix.IO.gamedataManager.SaveUserData("user");
            // Boot clears the UserData statics but keeps the file here, so 1234 can only come from
            // the save above.
            TestGame.Boot(newProfile: false);
            Assert.Equal("1234", TestGame.Text(TestGame.Main + "UP/Money/Text"));
            Assert.Equal(18, UserData.tankDict.Count);
        }
    }
}
