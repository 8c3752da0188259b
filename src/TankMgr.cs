/*
 * Builds two tank tables in Awake and exposes them through the static instance. enemyTanks holds
 * ids 1 to 6 with identical enemy stats and is used by GuankaMgr per level. tanks holds ids 1 to
 * 18 that the player can buy, each with fresh skill and equipment collections. Anything reading
 * instance or these dictionaries must run after this Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankMgr : MonoBehaviour
{
    public static TankMgr instance;

    public Dictionary<int, TankData> enemyTanks;
    public Dictionary<int, TankData> tanks;//玩家可以选择的
    private void Awake()
    {
        instance = this;

        enemyTanks = new Dictionary<int, TankData>();

        for (int i = 1; i < 7; i++)
        {
            TankData d = new TankData();
            d.id = i;
            d.name = "敌人坦克";
            d.attack = 250;
            d.def = 100;
            d.hp = 1000;
            // currentHP starts equal to hp, which is 1000 for every enemy.
            d.currentHP = d.hp;
            d.speed = 10;
            d.money = 0;
            // Each tank gets its own empty collections, so changes to one don't reach another.
            d.skills = new List<Skill>();
            d.equipDict = new Dictionary<string, int>();
            d.unEquipList = new List<int>();

            // Keys equal the id, so enemyTanks[level] in GuankaMgr finds a tank for levels 1 to 6.
            enemyTanks.Add(i, d);
        }

        tanks = new Dictionary<int, TankData>();

        // Ids run 1 to 18, so the switch below names each one and its default branch is never
        // taken.
        for (int i = 1; i < 19; i++)
        {
            TankData d = new TankData();
            d.id = i;
            d.name = "坦克P-"+i;
            d.attack = 600;
            d.def = 100;
            d.hp = 2000;
            d.currentHP = d.hp;
            d.speed = 10;
            // Every player tank shares these stats and the price of 999 that the shop compares
            // against UserData.money.
            d.money = 999;
            d.skills = new List<Skill>();//一个list对象 里边放着技能list
            d.equipDict = new Dictionary<string, int>();
            d.unEquipList = new List<int>();

            switch (i)
            {
                case 1:
                    d.name = "VN-4装甲车【初级】";
                    break;
                case 2:
                    d.name = "VN-4装甲车【中级】";
                    break;
                case 3:
                    d.name = "VN-4装甲车【高级】";
                    break;
                case 4:
                    d.name = "m4小型坦克【初级】";
                    break;
                case 5:
                    d.name = "m4小型坦克【中级】";
                    break;
                case 6:
                    d.name = "m4小型坦克【高级】";
                    break;
                case 7:
                    d.name = "63A两栖坦克【初级】";
                    break;
                case 8:
                    d.name = "63A两栖坦克【中级】";
                    break;
                case 9:
                    d.name = "63A两栖坦克【高级】";
                    break;
                case 10:
                    d.name = "虎式坦克【初级】";
                    break;
                case 11:
                    d.name = "虎式坦克【中级】";
                    break;
                case 12:
                    d.name = "虎式坦克【高级】";
                    break;
                case 13:
                    d.name = "T-34中型坦克【初级】";
                    break;
                case 14:
                    d.name = "T-34中型坦克【中级】";
                    break;
                case 15:
                    d.name = "T-34中型坦克【高级】";
                    break;
                case 16:
                    d.name = "96式坦克【初级】";
                    break;
                case 17:
                    d.name = "96式坦克【中级】";
                    break;
                case 18:
                    d.name = "96式坦克【高级】";
                    break;
                default:
                    break;
            }

            // Only ids 1 to 4 start with an entry under key "1", with values 1, 1, 2 and 3; all
            // others start empty.
            if(i == 1)
            {
                d.equipDict.Add("1", 1);
            }
            if (i == 2)
            {
                d.equipDict.Add("1", 1);
            }
            if (i == 3)
            {
                d.equipDict.Add("1", 2);
            }
            if (i == 4)
            {
                d.equipDict.Add("1", 3);
            }

            tanks.Add(i, d);
        }
    }
}
