using Hotfix;
using UnityEngine;

/// <summary>
/// Auto-aiming machine gun; temp 1 means the player's gun firing at enemies, otherwise a gun that
/// targets the player.
/// </summary>
public class SkillJiQiang : MonoBehaviour
{
    private PlayerCharacter player;
    public GameObject fire;
    public int damage;
    public int temp;

    public void init(int damage,int temp)
    {
        this.damage = damage;
        this.temp = temp;
    }
    void Start()
    {
        player = IO.characterManager.GetPlayer(UserData.currentTank.id);
        fire =  GameUtil.GetChildGameObject(gameObject, "2(Clone)", "kaihuo1");
        fire.AddComponent<BulletJiqiang>();
        if (temp == 1)
        {
            fire.GetComponent<BulletJiqiang>().init(damage, temp);
        }
        else
        {
            fire.GetComponent<BulletJiqiang>().init(damage, temp);
        }
        // Starts hidden; Update shows it only while a target exists.
        fire.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(temp == 1)
        {
            EnemyCharacter[] num = player.AttackRange();
            if (num.Length != 0)
            {
                fire.SetActive(true);
                // Aims at the first enemy in range only.
                fire.transform.parent.LookAt(num[0].transform.position);
                if (!fire.GetComponent<AudioSource>().isPlaying)
                {
                    Hotfix.IO.audioManager.PlayAudio("weapon_gatling_006", true, fire.GetComponent<AudioSource>());
                }
            }
            else
            {
                fire.GetComponent<AudioSource>().Stop();
                fire.SetActive(false);
            }
        }
        else
        {
            // Non-player guns fire when the player is within 25 units.
            if (Vector3.Distance(player.gameObject.transform.position,this.gameObject.transform.position)<=25f)
            {
                fire.SetActive(true);
                fire.transform.parent.LookAt(player.transform.position);
                if (!fire.GetComponent<AudioSource>().isPlaying)
                {
                    Hotfix.IO.audioManager.PlayAudio("weapon_gatling_006", true, fire.GetComponent<AudioSource>());
                }
            }
            else
            {
                fire.GetComponent<AudioSource>().Stop();
                fire.SetActive(false);
            }
        }
       
    }
}
