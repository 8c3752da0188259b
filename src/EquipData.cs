/*
 * Equipment records and a static lookup of them by id. EquipTable's static constructor fills the
 * dictionary with seven entries, ids 1 to 7, each at level 1 with slots 1, 2 and 3 and its own
 * SkillType.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipData
{
    public int id;
    public string name;
    public int level;
    public SkillType skillType;
    public List<int> slotList;

    /// <summary>
    /// The empty constructor leaves slotList null.
    /// </summary>
    public EquipData()
    {

    }

    public EquipData(int id, string name, int level, SkillType skillType, List<int> slotList)
    {
        this.id = id;
        this.name = name;
        this.level = level;
        this.skillType = skillType;
        this.slotList = slotList;
    }
}

public class EquipTable
{
    public static Dictionary<int, EquipData> equips = new Dictionary<int, EquipData>();

    static EquipTable()
    {
        Create(new EquipData(1, "P导弹装备", 1, SkillType.Baili, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(2, "X机枪装备", 1, SkillType.Jiqiang, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(3, "手榴弹装备", 1, SkillType.Shouliudan, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(4, "空袭装备", 1, SkillType.Kongxi, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(5, "火焰装备", 1, SkillType.Huoyan, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(6, "X持续装备", 1, SkillType.Chixu, new List<int>() { 1, 2, 3 }));
        Create(new EquipData(7, "护盾装备", 1, SkillType.Hudun, new List<int>() { 1, 2, 3 }));
    }

    static void Create(EquipData data)
    {
        // Dictionary.Add throws on a repeated id, so each id given here must be unique.
        equips.Add(data.id, data);
    }
}
