/*
 * One entry in the arms shop list: it finds its child Text and Image, shows a tank once InitBtn is
 * called, and on click hands that tank to the ArmsShopPanel's SelectTankData.
 */
using Hotfix;
using AssetManage;
using UnityEngine;
using UnityEngine.UI;

public class ArmsShopBtn : MonoBehaviour
{
    public Text nameText;
    public Image icon;
    public TankData data;
    private void Awake()
    {
        nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "Text");
        icon = GameUtil.GetChildComponent<Image>(this.gameObject, "Image");
        
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitBtn(TankData data)
    {
        this.data = data;
        nameText.text = data.name;
        // The sprite is looked up by the tank id as text, so id 3 loads the asset named "3".
        GameUtil.SetBackground(data.id.ToString(), icon, AssetType.Sprite);
    }    
    public void OnClick()
    {
        ArmsShopPanel armsPanel = IO.panelManager.GetPanelInfo(PanelType.ArmsShopPanel).container.GetComponent<ArmsShopPanel>();
        armsPanel.SelectTankData(data);
    }
}
