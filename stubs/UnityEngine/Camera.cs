// Stand-in for Unity's Camera: finds the main camera by tag and projects world points with a pinhole model; draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first active, enabled Camera on an object tagged "MainCamera" in the loaded scenes.
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))   // active objects only
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // local = inverse(rotation) * (p - position); x,y around the screen centre at focal length f (pixels); z = depth.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = (Screen.height / 2f) / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (local.z == 0f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            return new Vector3(Screen.width / 2f + local.x / local.z * f, Screen.height / 2f + local.y / local.z * f, local.z);
        }
    }
}
