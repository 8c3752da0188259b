using System;
using UnityEngine.SceneManagement;

namespace Model
{
    public class LoadSceneManager
    {
        /// <summary>
        /// Loads the scene, then calls complete.
        /// </summary>
        public void StartLoadScene(string name, Action complete)
        {
            SceneManager.LoadScene(name);
            complete?.Invoke();
        }
    }
}
