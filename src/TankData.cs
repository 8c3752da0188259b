/*
 * Serializable stats record for a tank, holding its skills, an equipment dictionary and a list of
 * unequipped ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TankData
{
    public int id;
    public string name;
    public int hp;
    public int currentHP;
    public int attack;
    public int bulletDamage;
    public int def;
    public int speed;
    public int money;
    public List<Skill> skills;
    public Dictionary<string, int> equipDict;
    public List<int> unEquipList;

    public bool isChase;

    /// <summary>
    /// Leaves skills, equipDict and unEquipList null.
    /// </summary>
    public TankData()
    {

    }


    public TankData(int id, string name, int hp, int currentHP, int attack, int bulletDamage, int def, int speed,int[] skillIds=null, Dictionary<string, int> equipDict=null)
    {
        this.id = id;
        this.name = name;
        this.hp = hp;
        this.currentHP = currentHP;
        this.attack = attack;
        this.bulletDamage = bulletDamage;
        this.def = def;
        this.speed = speed;
        // Skills are resolved by id from SkillMgr.instance.skills. A passed equipDict is stored as
        // that same object in place of the new empty one, and money is left at 0.
        skills = new List<Skill>();
        this.equipDict = new Dictionary<string, int>();
        unEquipList = new List<int>();

        if (skillIds!=null)
        {
            foreach (var item in skillIds)
            {
                skills.Add(SkillMgr.instance.skills[item]);
            }
        }
        if (equipDict!=null)
        {
            this.equipDict = equipDict;
        }
        
    }
}
