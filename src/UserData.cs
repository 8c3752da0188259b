/*
 * Static player state shared across the game: id, level progress, currencies, the current tank and
 * all tanks by key, ad counters and equipment ids.
 */
using System.Collections.Generic;

public class UserData
{
    public static int id;
    public static int currentLevel;
    public static int levelMax;
    public static int exp;
    public static int level;
    public static int money;
    public static int diamond;
    public static TankData currentTank;
    public static Dictionary<string, TankData> tankDict;
    public static long adTime;
    public static int adAmount;

    public static Dictionary<string, int> equipIdList;
}
