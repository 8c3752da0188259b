/*
 * Binds one skill to its on-screen joystick and sends press and release to the matching skill
 * component on the player. SkillPanel adds it next to a Joystack and a SkillArea, then calls Init.
 * Init subscribes to the joystick events, loads the icon and places the button by skill type. A
 * press shows the BG highlight unless SkillPanel.CDing is set, and a release hides it.
 * OnJoystickDown starts held skills, and OnJoystickUp fires or ends skills using aim read from the
 * SkillArea.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    public Skill skill;

    public SkillArea skillArea;

    public PlayerCharacter player;
    public Joystack joystick;

    private Transform bgImage;

    void Awake()
    {
        // BG stays hidden until a joystick press passes the CDing check in OnJoystickDownEvent.
        bgImage = transform.Find("BG");
        bgImage.gameObject.SetActive(false);
    }

    public void Init(Skill skill, Transform parent, SkillArea a, Joystack j)
    {
        transform.SetParent(parent);
        transform.localScale = Vector2.one;
        this.skill = skill;
        skillArea = a;
        joystick = j;
        // Each Init call adds another handler pair to the joystick, so a button is meant to be
        // initialised once.
        joystick.down += OnJoystickDownEvent;
        joystick.up += OnJoystickUpEvent;

        // The player is looked up by the current tank id, and every skill call below goes through
        // this reference.
        player = Hotfix.IO.characterManager.GetPlayer(UserData.currentTank.id);
        transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>($"Equip/{(int)skill.type}");
        // Fixed layout: the x -100 and x -400 columns hold three slots each at y 50, 300 and 550.
        // Shanxian sits at x 0, and Jiqiang and other types keep the prefab position.
        switch (skill.type)
        {
            case SkillType.Shouliudan:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 50);
                break;
            case SkillType.Baili:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 300);
                break;
            case SkillType.Kongxi:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 550);
                break;
            case SkillType.Huoyan:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 50);
                break;
            case SkillType.Chixu:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 300);
                break;
            case SkillType.Hudun:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 550);
                break;
            case SkillType.Shanxian:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
                break;
            case SkillType.Jiqiang:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 场景触控介面按下
    /// </summary>
    public void OnJoystickDown()
    {
        switch (skill.type)
        {
            //火焰
            case SkillType.Huoyan:
                // Huoyan is the only skill that acts on press. It starts a continuous flame with
                // damage equal to player attack plus skill damage, and OnJoystickUp ends it.
                player.GetComponent<SkillFire>().Fire(skill.radius, player.data.attack + skill.damage, false, null, skillArea);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 场景触控介面松开
    /// </summary>
    public void OnJoystickUp()
    {
        switch (skill.type)
        {
            //手榴弹
            case SkillType.Shouliudan:
                player.GetComponent<SkillSLD>().Fire(skillArea.GetInnerCirclePosition(), player.data.attack + skill.damage, false);
                break;
            //百里
            case SkillType.Baili:
                // GetBailiDir returns the aim vector and an angle that SkillBaili uses as a yaw
                // offset. Team 1 marks the shot as the player's.
                Vector3 vec = skillArea.GetBailiDir(out float angle);
                player.GetComponent<SkillBaili>().Fire(vec, angle, player.data.attack + skill.damage, 1);
                break;
            //空袭
            case SkillType.Kongxi:
                player.GetComponent<SkillKongxi>().Fire(skillArea.GetInnerCirclePosition(), player.data.attack + skill.damage);
                break;
            //火焰
            case SkillType.Huoyan:
                player.GetComponent<SkillFire>().StopFire(skillArea.GetCubeDir());
                break;
            //炽旭
            case SkillType.Chixu:
                player.GetComponent<SkillChixu>().Fire(skillArea.GetInnerCirclePosition(), player.data.attack + skill.damage, false);
                break;
            //护盾
            case SkillType.Hudun:
                // skill.cd sets how long the shield lasts; with playerTarget false, SkillHudun
                // holds it for 80% of cd.
                player.GetComponent<SkillHudun>().Show(skill.cd, false, player,skill.defense );
                break;
            //闪现
            case SkillType.Shanxian:
                player.GetComponent<SkillShanxian>().Jump(skill.radius, skillArea);
                break;
            case SkillType.Jiqiang:
                break;
            default:
                break;
        }
    }

    private void OnJoystickDownEvent(Vector2 deltaVec)
    {
        // CDing gates only the highlight here; the Down and Up methods contain no cooldown check
        // of their own.
        if (SkillPanel.CDing)
        {
            return;
        }
        bgImage.gameObject.SetActive(true);
    }

    private void OnJoystickUpEvent()
    {
        bgImage.gameObject.SetActive(false);
    }
}
