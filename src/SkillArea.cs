using UnityEngine;

/// <summary>
/// Joins a skill stick to its SkillButton and turns the stick's vector into the aim on the ground.
/// </summary>
public class SkillArea : MonoBehaviour
{
    public SkillAreaType areaType;
    public GameObject player;
    public float outerRadius;
    public float innerRadius;
    /// <summary>
    /// Largest yaw spread of a cannon shell, in degrees either way.
    /// </summary>
    public float spread = 3f;

    /// <summary>
    /// The stick's last vector, kept after release since Joystack clears its own before "up".
    /// </summary>
    private Vector2 deltaVec;

    public void init(Joystack joystick, SkillButton button)
    {
        joystick.down += v =>
        {
            deltaVec = v;
            button.OnJoystickDown();
        };
        joystick.drag += v => deltaVec = v;
        joystick.up += button.OnJoystickUp;
    }

    /// <summary>
    /// The stick vector on the ground, turned by the camera's yaw so that "up" is away from the camera.
    /// </summary>
    private Vector3 Aim()
    {
        float angleX = Camera.main.GetComponent<Hotfix.SmoothFoolow3D>().angleX;
        return Quaternion.Euler(0, angleX, 0) * new Vector3(deltaVec.x, 0, deltaVec.y);
    }

    /// <summary>
    /// The ground point the stick picks within the outer circle around the player.
    /// </summary>
    public Vector3 GetInnerCirclePosition()
    {
        return player.transform.position + Aim() * outerRadius;
    }

    /// <summary>
    /// The aim's unit direction; the player's forward when the stick was not moved.
    /// </summary>
    public Vector3 GetCubeDir()
    {
        Vector3 aim = Aim();
        return aim == Vector3.zero ? player.transform.forward : aim.normalized;
    }

    /// <summary>
    /// The cannon shell's direction, with angle the random yaw spread it gets.
    /// </summary>
    public Vector3 GetBailiDir(out float angle)
    {
        angle = Random.Range(-spread, spread);
        return Quaternion.Euler(0, angle, 0) * GetCubeDir();
    }
}
