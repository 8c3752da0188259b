/*
 * Helpers that reach child objects by slash-joined paths, get or add components, and pick a sprite
 * from the first Resources folder that holds it. When a child path is missing, the lookup logs an
 * error and gives null, and the component helpers pass that null on instead of throwing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public static class GameUtil
    {
        /// <summary>
        /// Returns the object's T, adding one when it has none.
        /// </summary>
        public static T AddComponent<T>(GameObject go) where T : Component
        {
            T t = go.GetComponent<T>();
            // Calling this twice leaves one T on the object, since the second call finds the
            // first.
            return t != null ? t : go.AddComponent<T>();
        }

        public static T AddChildComponent<T>(GameObject go, params string[] path) where T : Component
        {
            GameObject child = GetChildGameObject(go, path);
            return child == null ? null : AddComponent<T>(child);
        }

        public static T GetChildComponent<T>(GameObject go, params string[] path) where T : Component
        {
            GameObject child = GetChildGameObject(go, path);
            return child == null ? null : child.GetComponent<T>();
        }

        public static GameObject GetChildGameObject(GameObject go, params string[] path)
        {
            // The parts are joined, so ("OK", "Text") finds the Text child of OK, looked up below
            // go's own transform.
            Transform child = go.transform.Find(string.Join("/", path));
            if (child == null)
            {
                Debug.LogError("GetChildGameObject: " + go.name + " has no " + string.Join("/", path));
                return null;
            }
            return child.gameObject;
        }

        /// <summary>
        /// Shows the sprite of that name from the first of the types' folders that holds it.
        /// </summary>
        public static void SetBackground(string name, Image image, params AssetType[] types)
        {
            foreach (AssetType type in types)
            {
                // The path is built as in AssetManager, so Icon and "gold" give "Icon/gold". When
                // no folder matches, the image keeps its old sprite.
                Sprite sprite = Resources.Load<Sprite>(type + "/" + name);
                if (sprite != null)
                {
                    image.sprite = sprite;
                    return;
                }
            }
            Debug.LogWarning("SetBackground: no sprite " + name);
        }

        public static void SafeDestroy(GameObject go)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
    }
}
