/*
 * Places a strike at target and plays its sound. After 0.5 s it adds a Rigidbody and a radius-6
 * sphere collider, so collisions begin only then, and it destroys itself 1 s later.
 */
using Hotfix;
using UnityEngine;

public class BulletKongxi : MonoBehaviour
{
    public Vector3 target;
    public int damage;

    public void init(Vector3 target, int damage)
    {
        this.target = target;
        this.damage = damage;
    }

    void Start()
    {
        transform.localScale = new Vector3(1,1,1);
        transform.position = target;
        IO.audioManager.PlayAudio("kongxi", true, GetComponent<AudioSource>());
        StartCoroutine(tri());
    }

    System.Collections.IEnumerator tri()
    {
        yield return new WaitForSeconds(0.5f);
        IO.audioManager.PlayAudio("dapao_fashe1", true, gameObject.GetComponent<AudioSource>());
        gameObject.AddComponent<Rigidbody>();
        gameObject.AddComponent<SphereCollider>().radius = 6;
        
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Crystal")
        {
            return;
        }
        // Anything hit except a Crystal gains a Rigidbody if it lacks one, handing it to physics.
        if (collision.gameObject.GetComponent<Rigidbody>() == null)
        {
            collision.gameObject.AddComponent<Rigidbody>();
        }
    }
}
