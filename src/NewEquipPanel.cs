/*
 * Shows a newly won equipment item: InitPanel fills the name from EquipTable and the icon sprite
 * keyed by the same number, and tapping the background clears the panel.
 */
using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.UI;


public class NewEquipPanel : MonoBehaviour
{
    public int key;
    public Image icon;
    public Text nameText;

    public Button back;


    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");

        back = GameUtil.GetChildComponent<Button>(gameObject, "BG");
        back.onClick.AddListener(() =>
        {
            Hotfix.IO.panelManager.ClearPanel(PanelType.NewEquipPanel);
        });
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitPanel(int key)
    {
        this.key = key;
        // key must exist in EquipTable.equips; OnADBtn passes values 1 to 7.
        nameText.text = EquipTable.equips[key].name;
        GameUtil.SetBackground(string.Format("{0}", key), icon, AssetType.Sprite_Equip);
    }
}
