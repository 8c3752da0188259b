// Stand-in for Unity's events (UnityEngine.Events): plain listener lists, runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Instantiate leaves fields of these types alone: the copy keeps its own (field-initialised) event.
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}
