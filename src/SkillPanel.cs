/*
 * Builds the in-battle skill controls from the current tank's equipment. InitPanel rebuilds the
 * tank's skill list from the skill type of each equipped item and mounts the Jiqiang and Baili
 * models on the player. For each other skill it creates a SkillJoy object with a Joystack,
 * SkillArea and SkillButton, wires them together and adds the matching skill component to the
 * player. CDing is a static flag shared with SkillButton.
 */
using DG.Tweening;
using Hotfix;
using Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour
{
    public PlayerCharacter player;

    public static bool CDing;
    void Awake()
    {
        // The player for the current tank must already exist here, because InitPanel mounts
        // everything on its transform.
        player = Hotfix.IO.characterManager.GetPlayer(UserData.currentTank.id);
        CDing = true;
    }
    public void InitPanel()
    {
        // Clearing first means a repeated InitPanel rebuilds the list instead of appending to it.
        UserData.currentTank.skills.Clear();

        List<int> skillTypes = new List<int>();

        foreach (var item in UserData.currentTank.equipDict.Values)
        {
            // Each equip id maps through EquipTable to a skill type. Two items with the same skill
            // type add that skill twice.
            skillTypes.Add((int)EquipTable.equips[item].skillType);
        }

        if (skillTypes.Count != 0)
        {
            foreach (var item in skillTypes)
            {
                UserData.currentTank.skills.Add(SkillMgr.instance.skills[item]);
                if (SkillMgr.instance.skills[item].type == SkillType.Jiqiang)
                {
                    // Jiqiang and Baili need a visible model. It is loaded as a child of the
                    // player by the type's integer name and raised 3 or 3.4 units above it.
                    var o = Model.IO.assetManager.LoadGameObject(((int)SkillMgr.instance.skills[item].type).ToString(), false, player.transform, true, AssetType.Prefab);
                    o.transform.localPosition = new Vector3(0f, 3f, 0f);
                }

                if (SkillMgr.instance.skills[item].type == SkillType.Baili)
                {
                    var o = Model.IO.assetManager.LoadGameObject(((int)SkillMgr.instance.skills[item].type).ToString(), false, player.transform, true, AssetType.Prefab);
                    o.transform.localPosition = new Vector3(0f, 3.4f, 0f);
                }
            }
        }

        for (int i = 0; i < UserData.currentTank.skills.Count; i++)
        {
            Skill skill = UserData.currentTank.skills[i];
            if(skill.type== SkillType.Jiqiang)
            {
                // Jiqiang gets no joystick. It is added as an auto-aiming gun with team 1, and the
                // loop moves to the next skill.
                player.gameObject.AddComponent<SkillJiQiang>().init(skill.damage,1);
                continue;
            }
            GameObject skillJoy = Instantiate(Resources.Load("Skill/SkillJoy")) as GameObject;
            var joy = skillJoy.AddComponent<Joystack>();
            var a = skillJoy.AddComponent<SkillArea>();
            var b = skillJoy.AddComponent<SkillButton>();

            // Wiring order: the button gets its references, then the area gets the joystick and
            // button, then the joystick gets the cooldown.
            b.Init(skill, transform.Find("Joys"), a, joy);
            a.init(joy, b);

            joy.init(skill.cd);
            switch (skill.type)
            {
                case SkillType.Jiqiang:
                    break;
                //手榴弹
                case SkillType.Shouliudan:
                    player.gameObject.AddComponent<SkillSLD>();
                    a.areaType = SkillAreaType.OuterCircle_InnerCircle;
                    a.player = player.gameObject;
                    // Shouliudan, Kongxi and Chixu share outer radius 30 and differ only in inner
                    // radius: 10, 5 and 20.
                    a.outerRadius = 30f;
                    a.innerRadius = 10f;
                    break;
                //百里
                case SkillType.Baili:
                    // SkillBaili's turret follows this joystick. The area is anchored on the
                    // mounted turret child, found by the same type-number name used at load, not
                    // on the tank body.
                    player.gameObject.AddComponent<SkillBaili>().joystick = joy;
                    a.areaType = SkillAreaType.Baili;
                    a.player = GameUtil.GetChildGameObject(player.gameObject, $"{(int)skill.type}(Clone)");
                    break;
                //空袭
                case SkillType.Kongxi:
                    player.gameObject.AddComponent<SkillKongxi>();
                    a.areaType = SkillAreaType.OuterCircle_InnerCircle;
                    a.player = player.gameObject;
                    a.outerRadius = 30f;
                    a.innerRadius = 5f;
                    break;
                //火焰
                case SkillType.Huoyan:
                    player.gameObject.AddComponent<SkillFire>();
                    a.areaType = SkillAreaType.OuterCircle_InnerCube;
                    a.player = player.gameObject;
                    // Huoyan and Shanxian take their outer radius from skill.radius. SkillButton
                    // passes the same value as the flame radius and the jump distance.
                    a.outerRadius = skill.radius;
                    break;
                //炽旭
                case SkillType.Chixu:
                    player.gameObject.AddComponent<SkillChixu>();
                    a.areaType = SkillAreaType.OuterCircle_InnerCircle;
                    a.player = player.gameObject;
                    a.outerRadius = 30f;
                    a.innerRadius = 20f;
                    break;
                //护盾
                case SkillType.Hudun:
                    player.gameObject.AddComponent<SkillHudun>();
                    a.areaType = SkillAreaType.None;
                    a.player = player.gameObject;
                    break;
                //闪现
                case SkillType.Shanxian:
                    player.gameObject.AddComponent<SkillShanxian>();
                    a.areaType = SkillAreaType.OuterCircle_InnerCube;
                    a.player = player.gameObject;
                    a.outerRadius = skill.radius;
                    break;
                 default:
                    // An unhandled type still gets a joystick and button, but no skill component
                    // and no area settings.
                    Debug.LogError(skill.name);
                    break;
            }
        }
    }
}
