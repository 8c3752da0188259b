/*
 * Turns a name and a list of Resources folders into a live object. The folders are tried in the
 * order given, and the first prefab found is instantiated and set active or inactive. The parented
 * overload then moves that copy under the given transform.
 */
using UnityEngine;

namespace AssetManage
{
    public class AssetManager
    {
        /// <summary>
        /// Instantiates the prefab name from the first of the types' folders that holds it, under parent.
        /// </summary>
        public GameObject LoadGameObject(string name, bool instantiateInWorldSpace, Transform parent, bool active, params AssetType[] types)
        {
            GameObject go = LoadGameObject(name, instantiateInWorldSpace, active, types);
            go.transform.SetParent(parent, instantiateInWorldSpace);
            return go;
        }

        public GameObject LoadGameObject(string name, bool instantiateInWorldSpace, bool active, params AssetType[] types)
        {
            foreach (AssetType type in types)
            {
                // The path is the enum value's name, so Prefab_Effect and "Boom" give
                // "Prefab_Effect/Boom".
                GameObject prefab = Resources.Load<GameObject>(type + "/" + name);
                if (prefab != null)
                {
                    GameObject go = Object.Instantiate(prefab);
                    go.SetActive(active);
                    return go;
                }
            }
            Debug.LogError("LoadGameObject: no prefab " + name);
            return null;
        }
    }
}
