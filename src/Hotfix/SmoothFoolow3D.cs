using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Camera that follows the target smoothly from behind and above; angleX is its yaw around the target in degrees.
    /// </summary>
    public class SmoothFoolow3D : MonoBehaviour
    {
        public Transform target;
        public float angleX;
        public float distance = 30f;
        public float height = 25f;
        public float smooth = 5f;

        void LateUpdate()
        {
            if (target == null)
            {
                return;
            }
            Vector3 wanted = target.position + Quaternion.Euler(0, angleX, 0) * new Vector3(0, height, -distance);
            transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(smooth * Time.deltaTime));
            transform.LookAt(target);
        }
    }
}
