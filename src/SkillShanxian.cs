using UnityEngine;

/// <summary>
/// Short jump: moves the tank instantly along the aim direction.
/// </summary>
public class SkillShanxian : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Jump(int radius, SkillArea area = null)
    {
        // Needs a non-null area; distance equals radius along the cube direction.
        transform.position += area.GetCubeDir() * radius;
    }
}
