// Stand-in for Unity's ParticleSystem: no particles drawn; a colliding system casts one ray per emitted particle along its forward.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        // Stand-in settings: whether particles hit colliders, how far they fly, and particles per second.
        public bool collides;
        public float range = 30f;
        public float rate = 10f;
        bool m_Playing;
        float m_Pending;

        public void Stop() { m_Playing = false; m_Pending = 0f; }

        protected internal override void EngineAwake() { if (playOnAwake) m_Playing = true; }

        // While playing and colliding: for each whole particle due, the first collider outside this system's root along
        // transform.forward within range gets reported by OnParticleCollision(hit object) to this object's scripts.
        protected internal override void EngineUpdate()
        {
            if (!m_Playing || !collides) return;
            m_Pending += rate * Time.deltaTime;
            int count = (int)(m_Pending + 1e-4f); // the tolerance absorbs float drift (10/s for 1 s is 10, not 9)
            m_Pending -= count;
            for (int k = 0; k < count; k++)
            {
                if (this == null || !gameObject.activeInHierarchy) return;
                Collider hit = PhysicsWorld.Raycast(transform.position, transform.forward, range, transform.root);
                if (hit != null) gameObject.SendMessage("OnParticleCollision", hit.gameObject);
            }
        }
    }
}
