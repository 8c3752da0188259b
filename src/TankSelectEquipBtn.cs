/*
 * An equipment icon that follows the pointer: InitBtn stores the equip data and its source
 * TankEquipBtn, places the object at the mouse and loads the icon by equip id, and OnDrag keeps it
 * under the pointer.
 */
using Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hotfix;
using static Model.IO;

public class TankSelectEquipBtn : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
{
    public EquipData data;
    public TankEquipBtn btn;
    public Image icon;
    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject,"Icon");
    }
    public void InitBtn(EquipData data, TankEquipBtn btn)
    {
        this.data = data;
        this.btn = btn;
        //物体在鼠标位置实例化
        Vector2 local;
        // A null camera converts screen points as for a Screen Space Overlay canvas, giving a
        // position in gui's local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gui.transform as RectTransform, Input.mousePosition, null, out local);
        (transform as RectTransform).localPosition = local;
        GameUtil.SetBackground($"{data.id}", icon, AssetType.Image);
    }
    void Update()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gui.transform as RectTransform, eventData.position, null, out local);
        (transform as RectTransform).localPosition = local;
    }
}
