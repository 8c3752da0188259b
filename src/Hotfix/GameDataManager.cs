using Newtonsoft.Json;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Saves UserData as a UserDataInstance in JSON under a key, and loads it back.
    /// </summary>
    public class GameDataManager : MonoBehaviour
    {
        public void SaveUserData(string key)
        {
            UserDataInstance data = new UserDataInstance(UserData.id, UserData.currentLevel, UserData.levelMax, UserData.exp,
                UserData.level, UserData.money, UserData.diamond, UserData.adTime, UserData.adAmount, UserData.currentTank,
                UserData.tankDict, UserData.equipIdList);
            Global.SaveData(key, JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// Leaves UserData as it is when nothing is saved under the key.
        /// </summary>
        public void GetUserData(string key)
        {
            string s = Global.LoadData(key);
            if (s == "")
            {
                return;
            }
            UserDataInstance data = JsonConvert.DeserializeObject<UserDataInstance>(s);
            UserData.id = data.id;
            UserData.currentLevel = data.currentLevel;
            UserData.levelMax = data.levelMax;
            UserData.exp = data.exp;
            UserData.level = data.level;
            UserData.money = data.money;
            UserData.diamond = data.diamond;
            UserData.adTime = data.adTime;
            UserData.adAmount = data.adAmount;
            UserData.currentTank = data.currentTank;
            UserData.tankDict = data.tankDict;
            UserData.equipIdList = data.equipIdList;
        }
    }
}
