/*
 * Opens the main panel on start, then clears its own login panel through the panel manager.
 */
using Hotfix;
using Hotfix.Customize;
using UnityEngine;


public class LoginPanel : MonoBehaviour
{
    void Start()
    {
        IO.panelManager.OpenPanel(PanelType.MainPanel);

        OnHidePanel();
    }

    void Update()
    {
        
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.LoginPanel);
    }
}
