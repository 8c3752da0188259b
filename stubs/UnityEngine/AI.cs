// Stand-in for Unity's navigation (UnityEngine.AI): NavMeshAgent walks straight at its destination, no navmesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float baseOffset;
        public bool isStopped;
        bool m_HasDestination;
        Vector3 m_Destination;

        public Vector3 destination
        {
            get => m_HasDestination ? m_Destination : transform.position;
            set { m_Destination = value; m_HasDestination = true; }
        }

        // Each frame, unless stopped: move at speed toward the destination (keeping the agent's own height)
        // and face the move direction.
        protected internal override void EngineUpdate()
        {
            if (isStopped || !m_HasDestination) return;
            Vector3 pos = transform.position;
            Vector3 target = new Vector3(m_Destination.x, pos.y, m_Destination.z);
            Vector3 next = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            Vector3 dir = next - pos;
            if (dir.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
                transform.position = next;
            }
        }
    }
}
