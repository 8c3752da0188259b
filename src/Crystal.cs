using UnityEngine;
using Hotfix;
using Model;

public class Crystal : MonoBehaviour {
    public GameObject p;
    public Vector3 point;
    /// <summary>
    /// 水晶血量 默认100
    /// </summary>
    public int hp = 100;
    /// <summary>
    /// Starts at 100 independently of hp; the bar is given both values.
    /// </summary>
    private int currentHp = 100;
    public Follow follow;
	// Use this for initialization
	void Start () {
        p = gameObject;
        point = transform.position;
	}

    /// <summary>
    /// 设置水晶血条
    /// </summary>
    public void Set(Guanka g)
    {
        g.crystal = this;
        GameObject f = Model.IO.assetManager.LoadGameObject("Follow", false, Model.IO.gui.transform, true, new AssetType[] { AssetType.Prefab });
        follow = f.AddComponent<Follow>();
        follow.Set(gameObject, currentHp, hp);
    }

    public void Hit(int damage)
    {
        print("Hit");
        currentHp -= damage;
        // The hit that first takes it to zero clears the fight panel's reference at once, while the
        // bar update, sound, explosion and destroy wait 0.2 s in Hide; later hits schedule nothing.
        if (currentHp <= 0 && currentHp + damage > 0)
        {
            Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().guanka.crystal = null;
            Invoke("Hide", 0.2f);
        }
        else
        {
            follow.Set(gameObject, currentHp, hp);
        }
    }

    private void Hide()
    {
        follow.Set(gameObject, currentHp, hp);
        Hotfix.IO.audioManager.PlayAudio("kaihuo", true, Model.IO.audioSource);
        GameObject del = Model.IO.assetManager.LoadGameObject("hedan2", false, true, new AssetType[] { AssetType.Prefab });
        del.transform.position = gameObject.transform.position;
        Destroy(gameObject);
        Hotfix.IO.panelManager.GetPanelInfo(PanelType.FightPanel).container.GetComponent<FightPanel>().AddTimeTask();
    }
}
