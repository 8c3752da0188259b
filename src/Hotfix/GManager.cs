/*
 * Sets up the hotfix layer. On Awake it attaches a fixed series of manager components to its own
 * GameObject, and on Start it asks the panel manager to open the login panel. Unity calls Start
 * after Awake, so every manager is already attached when the login panel is requested.
 */
using UnityEngine;

namespace Hotfix
{
	public class GManager : MonoBehaviour
    {
        private void Awake()
        {
            InitManagers();
        }

        private void Start()
        {
            IO.panelManager.OpenPanel(PanelType.LoginPanel);
        }

		/// <summary>
		/// All managers share this one GameObject, so they live and die together with it.
		/// </summary>
		private void InitManagers()
		{
            GameUtil.AddComponent<PanelManager>(gameObject);
            GameUtil.AddComponent<GameDataManager>(gameObject);
            GameUtil.AddComponent<GameEventManager>(gameObject);
            GameUtil.AddComponent<AudioManager>(gameObject);
            GameUtil.AddComponent<CommandManager>(gameObject);
            GameUtil.AddComponent<TimerManager>(gameObject);
            GameUtil.AddComponent<GameTimeManager>(gameObject);
            GameUtil.AddComponent<AStarManager>(gameObject);
            GameUtil.AddComponent<CharacterManager>(gameObject);
            GameUtil.AddComponent<BuildingManager>(gameObject);
            GameUtil.AddComponent<ADTimeManager>(gameObject);
            GameUtil.AddComponent<ZoomManager>(gameObject);
            GameUtil.AddComponent<GuankaMgr>(gameObject);
            GameUtil.AddComponent<SkillMgr>(gameObject);
            GameUtil.AddComponent<TankMgr>(gameObject);
        }
	}
}
