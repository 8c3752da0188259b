// Stand-in for Unity's Animator: remembers the state it was told to play; animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string currentState;
        public void Play(string stateName) { currentState = stateName; }
    }
}
