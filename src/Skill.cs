/*
 * Plain data for one skill: type, area shape, cooldown, damage, defense and radius.
 */
using UnityEngine;

public class Skill// 父类
{
    public SkillType type;
    public string name;
    public int level;
    public SkillAreaType areaType;
    public float cd;
    public int damage;
    public int defense;
    public int radius;

}
