// Stand-in for Unity's UnityEngine.Playables namespace: the game only imports it (TankFactoryPanel) and uses nothing from it.
namespace UnityEngine.Playables
{
    // One internal type so the namespace exists and `using UnityEngine.Playables;` compiles.
    internal static class PlayablesNamespace { }
}
