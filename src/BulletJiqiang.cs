using Model;
using UnityEngine;

public class BulletJiqiang:MonoBehaviour
{
    public int damage;
    public int temp;
    public void init(int damage,int temp)
    {
        this.damage = damage;
        this.temp = temp;
    }
    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// Called for each particle collision. temp 1 damages enemies and temp 2 damages the player.
    /// </summary>
    public void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Enemy" && temp == 1)
        {
            other.GetComponent<EnemyCharacter>().Hit(damage);
        }
        else
        if (other.tag == "Player"&&temp==2)
        {
            other.GetComponent<PlayerCharacter>().Hit(damage);
        }        
    }
}
