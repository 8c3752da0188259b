/*
 * Shows a top-down mini map: Awake spawns a camera prefab beside the player's tank and Update
 * keeps it 60 units above the player; clearing the panel destroys it, and OnDestroy removes the
 * camera.
 */
using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapPanel : MonoBehaviour
{
    public bool isWin;
    public Button closeButton;
    public Camera miniMapCamera;
    private Transform player;

    private void Awake()
    {
        closeButton = GameUtil.GetChildComponent<Button>(gameObject, "BG");
        closeButton.onClick.AddListener(() =>
        {
            Hotfix.IO.panelManager.ClearPanel(PanelType.MiniMapPanel);
        });
        // Requires the current tank's player character to exist, so this panel only works during a
        // battle.
        player = Hotfix.IO.characterManager.GetPlayer(UserData.currentTank.id).transform;
        miniMapCamera = Instantiate(Resources.Load<Camera>("UI/MiniMapCamera"));
        // The camera is parented to the player's parent, not this panel, so OnDestroy must destroy
        // it explicitly.
        miniMapCamera.transform.SetParent(player.parent);
        miniMapCamera.transform.localScale = Vector3.one;
        miniMapCamera.transform.position = new Vector3(player.position.x, 0, player.position.z);
        miniMapCamera.transform.eulerAngles = new Vector3(90, 90, 0);

    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        miniMapCamera.transform.position = new Vector3(player.position.x, 60, player.position.z);
    }

    public void OnTankFactoryBtn()
    {
        Hotfix.IO.panelManager.OpenPanel(PanelType.TankFactoryPanel);
    }

    private void OnDestroy()
    {
        Destroy(miniMapCamera.gameObject);
    }
}
