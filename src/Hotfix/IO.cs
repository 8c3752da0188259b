/*
 * Gives static access to the Hotfix managers. Each property looks up its component on the one
 * object tagged HotfixManager, which is found on first use and then cached.
 */
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// The Hotfix managers, found on the object tagged "HotfixManager" that GManager fills.
    /// </summary>
    public static class IO
    {
        private static GameObject managers;

        private static T Get<T>() where T : Component
        {
            if (managers == null)
            {
                // The search runs again whenever the cache is null, so every lookup made before
                // the object exists repeats the find and yields null.
                managers = GameObject.FindWithTag("HotfixManager");
            }
            return managers == null ? null : managers.GetComponent<T>();
        }

        public static PanelManager panelManager => Get<PanelManager>();
        public static GameDataManager gamedataManager => Get<GameDataManager>();
        public static AudioManager audioManager => Get<AudioManager>();
        public static CharacterManager characterManager => Get<CharacterManager>();
        public static GuankaMgr guankaMgr => Get<GuankaMgr>();
        public static TankMgr tankMgr => Get<TankMgr>();
        public static MapController mapController = new MapController();
    }
}
