using System.Collections;
using System.Collections.Generic;
using Hotfix;
using UnityEngine;

/// <summary>
/// A flame that hits on a steady tick while it lives: the player's hits the enemies and the crystal ahead along the
/// aim, an enemy's hits the player within radius and ends itself after a short burn.
/// </summary>
public class BulletFire : MonoBehaviour
{
    public float tick = 0.3f;
    public float burn = 2f;

    private int radius;
    private int damage;
    private bool playerTarget;
    private Transform target;
    private SkillArea area;

    public void init(int radius, int damage, bool playerTarget, Transform target, SkillArea area)
    {
        this.radius = radius;
        this.damage = damage;
        this.playerTarget = playerTarget;
        this.target = target;
        this.area = area;
    }

    void Start()
    {
        StartCoroutine(Burn());
    }

    IEnumerator Burn()
    {
        float count = 0;
        // The player's flame burns until SkillFire.StopFire destroys it.
        while (!playerTarget || count < burn)
        {
            yield return new WaitForSeconds(tick);
            count += tick;
            if (playerTarget)
            {
                transform.LookAt(target);
                if (Vector3.Distance(target.position, transform.position) <= radius)
                {
                    target.GetComponent<PlayerCharacter>().Hit(damage);
                }
            }
            else
            {
                HitAhead(area.GetCubeDir());
            }
        }
        Destroy(gameObject);
    }

    private void HitAhead(Vector3 dir)
    {
        transform.rotation = Quaternion.LookRotation(dir);
        List<EnemyCharacter> enemys = new List<EnemyCharacter>();
        foreach (EnemyCharacter enemy in IO.characterManager.enemyCharacters.Values)
        {
            if (IsAhead(enemy.transform.position, dir))
            {
                enemys.Add(enemy);
            }
        }
        foreach (EnemyCharacter enemy in enemys)
        {
            enemy.Hit(damage);
        }
        Guanka guanka = IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka;
        if (guanka.crystal != null && IsAhead(guanka.crystal.transform.position, dir))
        {
            guanka.crystal.Hit(damage);
        }
    }

    /// <summary>
    /// Within radius along dir on the ground, and within a quarter of it to either side.
    /// </summary>
    private bool IsAhead(Vector3 position, Vector3 dir)
    {
        Vector3 d = position - transform.position;
        d.y = 0;
        float along = Vector3.Dot(d, dir);
        return along >= 0 && along <= radius && (d - dir * along).magnitude <= radius / 4f;
    }
}
