/*
 * An on-screen joystick for the pointer down, drag and up events. Each event converts the pointer
 * to local coordinates and moves the knob. DistanceUpdate then clamps the knob to maxDistance and
 * derives a ground-plane direction and angle, which PlayerCharacter reads every frame. The down
 * and drag callbacks receive that direction scaled by the knob distance as a fraction of
 * maxDistance. When a third child exists, the stick also acts as a skill button with a cooldown:
 * releasing it disables input until Update has counted `time` seconds and filled the cooldown
 * image.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Joystack : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    //计时器
    public double timer;
    public double time;
    //是否可以使用cd
    public bool isCanUse;
    //摇杆底盘初始位置
    public Vector3 origin;
    //摇杆归一化
    public Vector3 normalized;
    //角度
    public float angle;
    //摇杆底盘距离
    public float currentDistance;
    //摇杆最大移动距离
    public float maxDistance;
    //善动触发距离
    public float activeMoveDistance;

    /// <summary>
    /// Static, so it is shared by every joystick. Down may set it true and every counted release
    /// clears it.
    /// </summary>
    public static bool isTouch;

    //底盘
    public RectTransform bg;
    //摇杆
    public RectTransform joy;

    public RectTransform joy1;
    public Text info;

    //开始操作
    public Action<Vector2> down;
    //松开
    public Action up;
    //拖拽
    public Action<Vector2> drag;

    //cd
    public void init(float cd)
    {
        // Start never sets time, so without this call time stays 0 and a cooldown ends on the next
        // Update.
        time = cd;
    }

    void Start()
    {
        isCanUse = true;
        // Distances are in the joystick's local units. Within activeMoveDistance the knob counts
        // as centred.
        maxDistance = 150;
        activeMoveDistance = 1;
        bg = (RectTransform)transform.GetChild(0);
        joy = (RectTransform)transform.GetChild(1);

        // Children 2 and 3 are optional. GetChild throws when the index is out of range, and
        // catching that leaves joy1 null, which turns off every cooldown branch.
        try
        {
            joy1 = (RectTransform)transform.GetChild(2);
            info = transform.GetChild(3).GetComponent<Text>();
            info.gameObject.SetActive(false);
        }
        catch (Exception)
        {
        }
        // Every release returns the knob to this point.
        origin = joy.localPosition;
    }

    void Update()
    {
        if (joy1 == null) { return; }
        if (!isCanUse)
        {
            timer += Time.deltaTime;
            if (timer >= time)
            {
                timer = 0f;
                isCanUse = true;
            }
            joy.gameObject.SetActive(false);
            joy1.gameObject.SetActive(true);
            // The image fills from 0 to 1 while the text shows elapsed seconds. With time 4 and
            // timer 1, fill is 0.25 and the text reads "1.00".
            joy1.GetComponent<Image>().fillAmount = (float)timer / (float)time;
            info.text = timer.ToString("f2");
            info.gameObject.SetActive(true);
        }
        else
        {
            joy.gameObject.SetActive(true);
            joy1.gameObject.SetActive(false);
            info.gameObject.SetActive(false);
        }
    }

    //获取到圆心的距离
    public void DistanceUpdate()
    {
        currentDistance = Vector3.Distance(joy.localPosition, origin);
        if (currentDistance >= maxDistance)
        {
            // Knob 300 units right of origin with max 150: the offset is scaled by 150/300 to
            // (150, 0) and currentDistance becomes 150.
            joy.localPosition = origin + (joy.localPosition - origin) * this.maxDistance / this.currentDistance;
            this.currentDistance = this.maxDistance;
        }
        if (Vector3.Distance(joy.localPosition, origin) > activeMoveDistance)
        {
            this.normalized = (joy.localPosition - this.origin).normalized;
            // UI y becomes world z, so the direction lies on the ground plane.
            this.normalized = new Vector3(this.normalized.x, 0f, this.normalized.y);

            //获取角度
            this.angle = Mathf.Atan2(this.normalized.x, this.normalized.z) * Mathf.Rad2Deg;
        }
        else
        {
            normalized = Vector3.zero;
            angle = 0;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only joysticks with a cooldown image ignore drags while cooling down.
        if (joy1 != null && !isCanUse) { return; }
        Vector2 v2;
        // A null camera is what this Unity call expects for a Screen Space Overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, null, out v2);
        this.bg.gameObject.SetActive(true);
        this.joy.localPosition = v2;
        this.DistanceUpdate();
        if (this.currentDistance > 0f)
        {
            if (drag != null)
            {
                // Knob 75 units from origin with max 150 sends a vector of length 0.5. Inside the
                // dead zone the vector is zero.
                drag(new Vector2(normalized.x, normalized.z) * currentDistance / maxDistance);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (joy1 != null && !isCanUse) { return; }
        Vector2 v2;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, null, out v2);
        joy.localPosition = v2;
        DistanceUpdate();
        if (currentDistance > 0f)
        {
            this.bg.gameObject.SetActive(true);
            if (down != null)
            {
                down(new Vector2(normalized.x, normalized.z) * currentDistance / maxDistance);
            }
        }
        else
        {
            if (down != null)
            {
                down(new Vector2(0, 0));
            }

        }

        #region MyRegion
        // In the Windows editor or player, every press sets isTouch.
        if (Application.platform == RuntimePlatform.WindowsEditor
           || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            isTouch = true;
        }
        //如果有两个触摸点 判断是 移动触摸点还是特技触摸点
        else
        {
            if (Input.touchCount == 1)
            {
                isTouch = true;
            }
            // With two touches, isTouch is set only when this event's position exactly equals the
            // touch with the smaller x.
            if (Input.touchCount == 2)
            {
                int index = -1;
                //获取两个触摸点的x坐标 小的为不可移动点 大的为可移动点
                float x1 = Input.GetTouch(0).position.x;
                float x2 = Input.GetTouch(1).position.x;
                if (x1 < x2)
                {
                    index = 0;
                }
                else
                {
                    index = 1;
                }

                //如果是触发的这个点 才可移动      
                if (Input.GetTouch(index).position == eventData.position)
                {
                    isTouch = true;
                }
            }
        }
        #endregion
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // With a cooldown image, a release while already cooling down is ignored, and any other
        // release starts the cooldown that Update counts.
        if (joy1 != null)
        {
            if (!isCanUse) { return; }
            else
            {
                isCanUse = false;
            }
        }
        currentDistance = 0f;
        normalized = Vector3.zero;
        angle = 0;
        isTouch = false;
        this.bg.gameObject.SetActive(false);
        //归位
        this.joy.localPosition = origin;
        if (up != null)
        {
            up();
        }

    }
}
