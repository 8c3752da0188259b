using UnityEngine;

/// <summary>
/// Throws a grenade from the tank toward the chosen point.
/// </summary>
public class SkillSLD : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <param name="target">方向位置</param>
    public void Fire(Vector3 target,int damage,bool playerTarget)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Skill/BulletSLD"));
        // Fixed launch height 3.8 regardless of tank height.
        go.transform.position = new Vector3(transform.position.x,3.8f,transform.position.z);
        go.transform.localScale = new Vector3(2f, 2f, 2f);
        go.AddComponent<BulletSLD>().init(target, damage, playerTarget);
    }
}
