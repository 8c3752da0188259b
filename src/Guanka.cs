using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level config filled by GuankaMgr.AddLevel; goal fields hold counts parsed from level data.
/// </summary>
public class Guanka
{
    //------基础信息-------
   
    public int level;//父关卡
    public string name;
    public string res;//路径
    public float difficulty;//难度系数
    public int timeS;//倒计时秒
    

    //------坦克配置----------
    public Vector3 start;//我方坦克起始位置
    /// <summary>
    /// AddLevel always sets this to (5,6,0), whatever the level data says.
    /// </summary>
    public Vector3 end;
    public List<GuankaTank> tanks;//敌方坦克配置
    public GuankaShuijing shuijing;//水晶配置

    //------目标配置------
    
    
    
    public int killAll;//消灭全部敌人数量
    public int killCrystal;//破坏水晶数量
    public Crystal crystal;
    public int hostage;//解救人质数量
    public int leave;//安全撤离数量
    public int defend; //防守经过时间
    public int leftHp;//剩余HP大于0%
    public int boss;//坦克首领数量

    public GameObject leavePoint;//撤离点
}
