using Model;
using UnityEngine;

public class BulletJiqiang:MonoBehaviour
{
    public int damage;
    public int team;
    public void init(int damage,int team)
    {
        this.damage = damage;
        this.team = team;
    }
    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// Called for each particle collision. team 1 damages enemies and team 2 damages the player.
    /// </summary>
    public void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Enemy" && team == 1)
        {
            other.GetComponent<EnemyCharacter>().Hit(damage);
        }
        else
        if (other.tag == "Player"&&team==2)
        {
            other.GetComponent<PlayerCharacter>().Hit(damage);
        }        
    }
}
