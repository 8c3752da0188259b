/*
 * Registers itself as the static instance in Awake and fills skills with eight preset Skill
 * entries keyed by their SkillType cast to int. Other code must not read instance or skills before
 * this Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using AssetManage;

public class SkillMgr : MonoBehaviour
{
    public static SkillMgr instance;

    public Dictionary<int, Skill> skills;

    private void Awake()
    {
        instance = this;

        skills = new Dictionary<int, Skill>();//技能类型用途

        Skill sk = new Skill();
        sk.type = SkillType.Baili;
        sk.name = "导弹";
        sk.level = 1;
        sk.areaType = SkillAreaType.Baili;
        sk.cd = 2;
        sk.damage = 100;
        // Add throws ArgumentException if two entries share a SkillType, so each type here must
        // stay distinct.
        skills.Add((int)sk.type, sk);

        // sk is reassigned to a fresh Skill each time. Reusing one object would leave every key
        // pointing at the last settings.
        sk = new Skill();
        sk.name = "机枪";
        sk.type = SkillType.Jiqiang;
        sk.level = 1;
        sk.areaType = SkillAreaType.None;
        sk.cd = 1.5f;
        sk.damage = 101;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "手榴弹";
        sk.type = SkillType.Shouliudan;
        sk.level = 1;
        sk.areaType = SkillAreaType.OuterCircle_InnerCircle;
        sk.cd = 1;
        sk.damage = 100;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "空袭";
        sk.type = SkillType.Kongxi;
        sk.level = 1;
        sk.areaType = SkillAreaType.OuterCircle_InnerCircle;
        sk.cd = 1;
        sk.damage = 10;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "火焰";
        sk.type = SkillType.Huoyan;
        sk.level = 1;
        sk.areaType =  SkillAreaType.OuterCircle_InnerCube;
        sk.cd = 0f;
        sk.damage = 10;
        // radius is set only for this entry and the last one; the others keep the default 0.
        sk.radius = 20;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "持续";
        sk.type = SkillType.Chixu;
        sk.level = 1;
        sk.areaType = SkillAreaType.OuterCircle_InnerCircle;
        sk.cd = 1;
        sk.damage = 10;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "护盾";
        sk.type = SkillType.Hudun;
        sk.level = 1;
        sk.areaType = SkillAreaType.None;
        sk.cd = 10;
        // This entry sets defense instead of damage, so its damage stays 0.
        sk.defense = 5000;
        skills.Add((int)sk.type, sk);

        sk = new Skill();
        sk.name = "闪现";
        sk.type = SkillType.Shanxian;
        sk.level = 1;
        sk.areaType =  SkillAreaType.OuterCircle_InnerCube;
        sk.cd = 1;
        sk.damage = 0;
        sk.radius = 20;
        skills.Add((int)sk.type, sk);
    }

}
