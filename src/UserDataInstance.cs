/*
 * Two data holders. DataListInstance wraps a string array. UserDataInstance carries one player's
 * progress, currencies, ad counters, selected tank, owned tanks and equipment.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataListInstance
{
    /// <summary>
    /// Starts as an empty array, not null, when the parameterless constructor is used.
    /// </summary>
    public string[] datalist = new string[0];

    public DataListInstance() { }
    public DataListInstance(string[] datalist)
    {
        this.datalist = datalist;
    }
}

public class UserDataInstance//用来存储数据
{
    public int id;
    public int currentLevel;//关卡
    public int levelMax;
    public int exp;
    public int level;
    public int money;
    public int diamond;
    public long adTime;//广告时间
    public int adAmount;
    public TankData currentTank;
    public Dictionary<string, TankData> tankDict;//可以循环tank对象集合
    public Dictionary<string, int> equipIdList;//带装备的坦克集合

    /// <summary>
    /// Leaves both dictionaries and currentTank null, so callers must assign them before use.
    /// </summary>
    public UserDataInstance() { }

    //有参构造访求
    public UserDataInstance(int id,int currentLevel,int levelMax,int exp,int level
                            ,int money,int diamond,long adTime,int adAmount,TankData currentTank
                            ,Dictionary<string, TankData> tankDict, Dictionary<string, int> equipIdList)
    {
        this.id = id;
        this.currentLevel = currentLevel;
        this.levelMax = levelMax;
        this.exp = exp;
        this.level = level;
        this.money = money;
        this.diamond = diamond;
        this.adTime = adTime;
        this.adAmount = adAmount;
        this.currentTank = currentTank;
        // The dictionaries are stored by reference, so later changes by the caller show up here.
        this.tankDict = tankDict;
        this.equipIdList = equipIdList;
        
    }
}
