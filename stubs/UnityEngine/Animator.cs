// Stand-in for Unity's Animator: animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }
}
