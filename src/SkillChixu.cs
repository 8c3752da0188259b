using UnityEngine;

/// <summary>
/// Drops a shell from above onto the chosen ground point.
/// </summary>
public class SkillChixu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Fire(Vector3 target, int damage, bool playerTarget)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Skill/BulletChixu"));
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        // Spawns 30 units above the target so it falls onto it.
        go.transform.position = new Vector3(target.x, target.y + 30, target.z);
        go.AddComponent<BulletChixu>().init(target, damage, playerTarget);
    }
}
