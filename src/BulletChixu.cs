/*
 * Runs a lingering damage area. Start plays its sound and starts down, which every 0.3 s hits
 * either enemies and the crystal within 20 units or the current player. It then stops its
 * particles and destroys itself.
 */
using System.Collections.Generic;
using Hotfix;
using UnityEngine;

public class BulletChixu : MonoBehaviour
{
    private int damage;
    private bool playerTarget;
    
    public void init(Vector3 target, int damage, bool playerTarget)
    {
        this.damage = damage;
        this.playerTarget = playerTarget;
    }
    
    void Start()
    {  
        IO.audioManager.PlayAudio("chixu", true, GetComponent<AudioSource>());
        StartCoroutine(down());
    }

    void Update()
    {        
        
    }

    System.Collections.IEnumerator down()
    {
        float count = 0;
        // count rises by 0.3 per tick and 16 ticks reach only 4.8, so the loop runs 17 times,
        // about 5.1 s.
        while (count < 5)
        {
            yield return new WaitForSeconds(0.3f);
            count += 0.3f;

            if (!playerTarget)
            {
                // Targets are gathered first and hit afterwards, so Hit calls don't run while
                // enemyCharacters is being enumerated.
                List<EnemyCharacter> enemys = new List<EnemyCharacter>();
                foreach (EnemyCharacter enemy in IO.characterManager.enemyCharacters.Values)
                {
                    if (Vector3.Distance(enemy.transform.position, new Vector3(transform.position.x, 0, transform.position.z)) < 20)
                    {
                        enemys.Add(enemy);
                    }
                }

                foreach (var enemy in enemys)
                {
                    enemy.Hit(damage);
                }
                Guanka guanka = IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka;
                if(guanka.crystal != null)
                {
                    // Copying the bullet's height into the crystal's point makes the 20-unit check
                    // horizontal; this writes into the crystal's own field.
                    guanka.crystal.point.y = this.transform.position.y;
                    if (Vector3.Distance(guanka.crystal.point, this.transform.position) < 20)
                    {
                        guanka.crystal.Hit(damage);
                    }                    
                }
            }
            else
            {
                IO.characterManager.GetPlayer(UserData.currentTank.id).Hit(damage);
            }
        }

        foreach (var item in GetComponentsInChildren<ParticleSystem>())
        {
            item.Stop();
        }
        // The 2 s wait lets the stopped particles fade before the object is destroyed.
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
