using AssetManage;
using UnityEngine;

namespace Model
{
    /// <summary>
    /// The start: sits on an object of the Login scene, sets up Model.IO, then starts the Hotfix part.
    /// </summary>
    public class Init : MonoBehaviour
    {
        void Awake()
        {
            IO.assetManager = new AssetManager();
            IO.tipsWindowManager = new TipsWindowManager();
            IO.adManager = new AdManager();
            IO.loadsceneManager = new LoadSceneManager();
            IO.gui = new GameObject("GUI", typeof(RectTransform));
            IO.gui.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            ((RectTransform)IO.gui.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            IO.audioSource = IO.gui.AddComponent<AudioSource>();
            DontDestroyOnLoad(IO.gui);
            Hotfix.Hotfix.InitHotfix();
        }
    }
}
