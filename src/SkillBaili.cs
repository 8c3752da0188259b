/*
 * Turns and fires a turret skill mounted on the player. Each frame, Update turns the turret child
 * toward the joystick angle. Fire spawns a projectile at the "Attack" muzzle and gives it the
 * turret's heading.
 */
using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.UI;

public class SkillBaili : MonoBehaviour
{
    public Joystack joystick;
    public GameObject turret;
    public GameObject turretS;

    void Start()
    {
        turret = GameUtil.GetChildGameObject(gameObject, "1(Clone)");
        turretS = GameUtil.GetChildGameObject(gameObject, "1(Clone)", "Attack");
    }

    void Update()
    {
        if (joystick == null)
        {
            return;
        }

        // An angle of exactly zero is skipped, so the turret keeps its last rotation while the
        // stick reports zero.
        if (joystick.angle != 0)
        {
            float a = joystick.angle;
            // Subtracting the body's yaw and adding the camera's angleX gives a local yaw.
            // Example: angle 90, body yaw 30, camera angleX 0 gives a local yaw of 60.
            a -= transform.localRotation.eulerAngles.y;
            a += Camera.main.GetComponent<SmoothFoolow3D>().angleX;
            turret.transform.localRotation = Quaternion.Euler(Vector3.up * a);
        }
    }

    public void Fire(Vector3 skillDir, float skillRandomOffset, int damage, int team)
    {
        GameObject go = Model.IO.assetManager.LoadGameObject("Sphere", false, true, AssetType.Prefab);
        go.transform.position = turretS.transform.position;
        Quaternion q = turret.transform.rotation;
        // Pitch is zeroed and only yaw gets skillRandomOffset, so a spread shot varies
        // horizontally only.
        q.eulerAngles = new Vector3(0, q.eulerAngles.y + skillRandomOffset, q.eulerAngles.z);
        go.transform.rotation = q;
        go.AddComponent<BulletBaili>().Init(damage, skillDir * 10f, team);
        GetComponent<AudioSource>().loop = false;
        Hotfix.IO.audioManager.PlayAudio("dapao_fashe1", true, GetComponent<AudioSource>());
    }
}
