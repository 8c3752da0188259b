using AssetManage;
using UnityEngine;

namespace Model
{
    /// <summary>
    /// The Model services, set up by Init when the game starts.
    /// </summary>
    public static class IO
    {
        public static AssetManager assetManager;
        public static TipsWindowManager tipsWindowManager;
        public static AdManager adManager;
        public static LoadSceneManager loadsceneManager;
        /// <summary>
        /// The UI root: covers the screen and is kept across scenes.
        /// </summary>
        public static GameObject gui;
        public static AudioSource audioSource;
    }
}
