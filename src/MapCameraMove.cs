/*
 * Pans the map by dragging, with the mouse in the Windows editor and with a single touch
 * everywhere else. Each drag frame passes the negated movement to mapController.MoveOffset, calls
 * DidRender and raises moveAction. A press that begins over UI blocks panning until the next
 * press.
 */
using UnityEngine;

public class MapCameraMove : MonoBehaviour
{
    public event System.Action moveAction;

    private bool isUI = false;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor) //电脑鼠标端
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Checked only when the press begins and then kept, so a drag that starts on UI
                // never pans, even after it leaves the UI.
                isUI = IsPointerOverGameObject();
            }

            if (!isUI && Input.GetMouseButton(0)) //移动
            {
                // Mouse axes are scaled by 10000 and deltaTime, while the touch deltas below are
                // used raw, in pixels.
                float x = -Input.GetAxis("Mouse X") * 10000 * Time.deltaTime;
                float y = -Input.GetAxis("Mouse Y") * 10000 * Time.deltaTime;
                
                Debug.Log(x + "," + y);
                Hotfix.IO.mapController.MoveOffset(x, y);
                Hotfix.IO.mapController.DidRender();
                moveAction?.Invoke();
            }
        }
        else  //手机端
        {
            // Two or more fingers leave the map still.
            if (Input.touchCount == 1)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isUI = IsPointerOverGameObject();
                }

                if (!isUI && Input.GetMouseButton(0)) //移动
                {
                    Vector2 t = Input.GetTouch(0).deltaPosition;
                    float x = -t.x;
                    float y = -t.y;
                    Hotfix.IO.mapController.MoveOffset(x, y);
                    Hotfix.IO.mapController.DidRender();
                    moveAction?.Invoke();
                }

            }

        }

    }

    /// <summary>
    /// 判断当前点击的是否是UI元素
    /// </summary>
    public bool IsPointerOverGameObject()
    {
        if (Input.touchCount > 0)
        {
            // A touch is tested by its finger on every touch platform; the mouse pointer otherwise.
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        else
        {
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }
}
