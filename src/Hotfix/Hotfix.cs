/*
 * Creates a GameObject named and tagged for the hotfix layer, attaches GManager to it, and keeps
 * it alive across scene loads.
 */
using UnityEngine;

namespace Hotfix
{
    public class Hotfix : MonoBehaviour
    {
        public static void InitHotfix()
        {
            GameObject go = new GameObject();
            go.name = "HotfixManager";
            go.tag = "HotfixManager";
            GameUtil.AddComponent<GManager>(go);
            GameObject.DontDestroyOnLoad(go);
        }
    }
}
