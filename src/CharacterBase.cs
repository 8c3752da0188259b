/*
 * Generic base for units that hold a TankData-derived record and a list of buffs. Each
 * InitCharacter overload stores the data and sets isInit, and only the one-argument overload
 * creates the buff list. AddBuff and RemoveBuff keep data.def in step with Dun buffs, and Hit
 * subtracts that defense from incoming damage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位基类
/// </summary>
public class CharacterBase<T>:MonoBehaviour where T: TankData
{
    public bool isInit; //是否初始化
    public T data;
    public List<Buff> buffs;

    public virtual void InitCharacter(T data)
    {
        this.data = data;
        isInit = true;
        buffs = new List<Buff>();
    }

    public virtual void InitCharacter<T1>(T data, T1 data1)
    {
        this.data = data;
        isInit = true;
    }

    public virtual void InitCharacter<T1,T2>(T data, T1 data1,T2 data2)
    {
        this.data = data;
        isInit = true;
    }

    public virtual void InitCharacter<T1, T2,T3>(T data, T1 data1, T2 data2,T3 data3)
    {
        this.data = data;
        isInit = true;
    }

    public virtual void Move()
    { }

    public virtual void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// 只给敌人用的打击
    /// </summary>
    public virtual void Hit(int damage)
    {
        // Defense absorbs damage without healing: with def 3, damage 10 removes 7 HP, while damage
        // 2 removes 0.
        data.currentHP -= (damage < data.def) ? 0 : (damage - data.def);
    }

    public virtual void Attack()
    { }

    /// <summary>
    /// 外部添加buff
    /// </summary>
    public void AddBuff(Buff buff)
    {
        buffs.Add(buff);
        switch (buff.type)
        {
            case BuffType.Dun:
                data.def += buff.Defense;
                break;
        }
    }

    /// <summary>
    /// 外部移除buff
    /// </summary>
    public void RemoveBuff(BuffType buffType)
    {
        // Only the first buff of the given type is removed, and its Dun defense is taken back; if
        // no buff matches, nothing changes.
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].type == buffType)
            {
                switch (buffs[i].type)
                {
                    case BuffType.Dun:
                        data.def -= buffs[i].Defense;
                        break;
                }
                buffs.RemoveAt(i);
                return;
            }
        }
    }
}
