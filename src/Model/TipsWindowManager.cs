using UnityEngine;

namespace Model
{
    public class TipsWindowManager
    {
        /// <summary>
        /// Opens the "UI/TipsWindow" view under parent, or the UI root when it is null; null labels keep the view's own.
        /// </summary>
        public TipsWindow CreateTipsWindow(string title, string content, string ok = null, string cancel = null, Transform parent = null)
        {
            GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/TipsWindow"), parent != null ? parent : IO.gui.transform);
            TipsWindow tipsWindow = go.AddComponent<TipsWindow>();
            tipsWindow.Init(title, content, ok, cancel);
            return tipsWindow;
        }
    }
}
