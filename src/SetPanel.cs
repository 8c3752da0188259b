/*
 * Closes the settings panel: Awake hooks the Button found under "Mask" to OnHidePanel, which
 * clears PanelType.SetPanel.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public class SetPanel:MonoBehaviour
{
    public Button backBtn;
    void Awake()
    {
        backBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
    }
    void Start()
    {

    }
    void Update()
    {

    }
    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.SetPanel);
    }
}
