/*
 * Spawns a flame effect as a child of the player at zero local offset and rotation, with looping
 * fire audio. The effect is kept in go so that StopFire can destroy it; SkillButton calls Fire on
 * press and StopFire on release.
 */
using UnityEngine;

public class SkillFire : MonoBehaviour
{
    private GameObject go;
    public void Fire(int radius, int damage,bool playerTarget,Transform target =null,SkillArea area=null)
    {
        go = GameObject.Instantiate(Resources.Load<GameObject>("Skill/BulletFire"));
        go.transform.SetParent(transform);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles= Vector3.zero;
        go.AddComponent<BulletFire>().init(radius, damage, playerTarget, target, area);
        go.GetComponent<AudioSource>().loop = true;
        Hotfix.IO.audioManager.PlayAudio("fire", true, go.GetComponent<AudioSource>());
    }

    public void StopFire(Vector3 target)
    {
        GameObject.Destroy(go);
    }
}
