/*
 * Builds the level table. Init parses levels 1 to 6 for one difficulty from DataManager rows.
 * AddTank turns each level's enemy string into spawn entries that all use that level's enemy
 * TankData from TankMgr.instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuankaMgr : MonoBehaviour
{
    public Dictionary<int, Guanka> guankas;//由它获得第几关的信息

    public void Init(int difficulty)
    { 
        guankas = new Dictionary<int, Guanka>();
        
        for(int i = 1; i < 7; i++)
        { 
            Guanka gk = AddLevel(i,difficulty);
            guankas.Add(i, gk);            
        }
    }

    /// <summary>
    /// 解析guanka
    /// </summary>
    private Guanka  AddLevel(int level, int difficulty)
    {
        // Row layout: 0 name, 1 difficulty, 2 start "x,y,z", 3 enemy list, 4 to 11 goal counts and
        // the timer. int.Parse throws on any non-number.
        List<string> list = DataManager.GetLevelData(level, difficulty);

        Guanka gk = new Guanka();
        gk.level = level;
        gk.name = list[0];
        // Level 3 gets res "gks/3".
        gk.res = "gks/" + level;
        gk.difficulty = int.Parse(list[1]);
        string[] s = list[2].Split(',');
        gk.start = new Vector3(float.Parse(s[0]), float.Parse(s[1]), float.Parse(s[2]));
        gk.end = new Vector3(5, 6, 0);
        gk.tanks = new List<GuankaTank>();

        gk.killAll = int.Parse(list[4]);
        gk.killCrystal = int.Parse(list[5]);
        gk.hostage = int.Parse(list[6]);
        gk.timeS = int.Parse(list[7]);
        gk.leave = int.Parse(list[8]);
        gk.defend = int.Parse(list[9]);
        gk.leftHp = int.Parse(list[10]);
        gk.boss = int.Parse(list[11]);

        AddTank(list[3], gk, level);

        return gk;
    }

    /// <summary>
    /// 解析guankatank
    /// </summary>
    private void AddTank(string s, Guanka gk, int levelId)
    {
        // Entries look like "x_z_count": "3_4_2#7_1_5" gives (3,0,4) with 2 tanks and (7,0,1) with
        // 5. An entry with fewer than three parts, such as the empty one after a trailing '#',
        // stops the loop and skips every entry after it.
        string[] ss = s.Split('#');
        for (int j = 0; j < ss.Length; j++)
        {
            string[] strs = ss[j].Split('_');
            if(strs.Length < 3)
            {
                break;
            }
            GuankaTank gkTank = new GuankaTank();
            gkTank.tank = TankMgr.instance.enemyTanks[levelId];
            gkTank.count = int.Parse(strs[2]);
            gkTank.point = new Vector3(float.Parse(strs[0]), 0, float.Parse(strs[1]));

            gk.tanks.Add(gkTank);
        }
    }



}
