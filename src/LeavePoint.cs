/*
 * Registers this object as the level's leave point, then has the fight panel check it.
 */
using UnityEngine;

public class LeavePoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void Set(Guanka g)
    {
        g.leavePoint = gameObject;
        Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().CheckLeavePoint();
    }
}
