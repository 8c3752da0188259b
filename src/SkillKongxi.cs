using UnityEngine;

/// <summary>
/// Calls an air strike on a ground point; the strike object handles its own timing and damage.
/// </summary>
public class SkillKongxi : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Fire(Vector3 target, int damage)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Skill/BulletKongxi"));
        go.AddComponent<BulletKongxi>().init(target, damage);
    }
}
