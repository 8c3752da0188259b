/*
 * Drives a machine gun mounted on a character. Start finds the "kaihuo1" muzzle child, gives it a
 * BulletJiqiang with the stored damage and team, then hides it, so init must run before Start.
 * Each frame, Update aims at the first enemy the player reports in range, or, for other teams, at
 * the player within 25 units. In range it shows the muzzle and plays gatling audio; otherwise it
 * stops the audio and hides the muzzle.
 */
using Hotfix;
using UnityEngine;

/// <summary>
/// Auto-aiming machine gun; team 1 means the player's gun firing at enemies, otherwise a gun that
/// targets the player.
/// </summary>
public class SkillJiQiang : MonoBehaviour
{
    private PlayerCharacter player;
    public GameObject fire;
    public int damage;
    public int team;

    public void init(int damage,int team)
    {
        this.damage = damage;
        this.team = team;
    }
    void Start()
    {
        player = IO.characterManager.GetPlayer(UserData.currentTank.id);
        fire =  GameUtil.GetChildGameObject(gameObject, "2(Clone)", "kaihuo1");
        fire.AddComponent<BulletJiqiang>().init(damage, team);
        fire.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(team == 1)
        {
            EnemyCharacter[] inRange = player.AttackRange();
            if (inRange.Length != 0)
            {
                fire.SetActive(true);
                // LookAt turns the muzzle's parent, not the muzzle, so the whole barrel faces the
                // target.
                fire.transform.parent.LookAt(inRange[0].transform.position);
                // Audio starts only when it is not already playing, so it is not restarted every
                // frame.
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
            // The 25-unit range is measured between the two object origins in 3D.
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
