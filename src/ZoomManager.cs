/*
 * Handles map gestures each frame in the "Map" scene. Arrow keys in PCtest step the zoom. A
 * two-finger touch zooms by the change in finger spread or, when the spread barely changes, tilts
 * the view by the fingers' vertical motion. startpos1, startpos2 and startDis carry state between
 * frames and are cleared when either finger ends or is cancelled.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZoomManager : MonoBehaviour
{
    public Vector2 startpos1;
    public Vector2 startpos2;
    public float startDis;

    private void Awake()
    {
        startDis = 0;
    }

    private void Update()
    {
        if(SceneManager.GetActiveScene().name != "Map")
        {
            return;
        }
        PCtest();
        //1、获取触点数与类型，判断是否满足触发条件  
        if (Input.touchCount == 2)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                //2、获取两个触点坐标并保持  
                startpos1 = Input.GetTouch(0).position;
                // Start positions are captured when a finger lands. startDis is not set here but
                // on the first Moved frame.
                startpos2 = Input.GetTouch(1).position;
            }

            //3、执行缩放操作  
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                //3.1 计算两个触点移动之前的距离与移动之后的距离  
                Vector2 endpos1 = Input.GetTouch(0).position;
                Vector2 endpos2 = Input.GetTouch(1).position;
                float endDis = Vector2.Distance(endpos1, endpos2);
                // On the first Moved frame startDis is 0, so nothing is applied; that frame only
                // seeds startDis.
                if (endDis != startDis && startDis != 0)
                {
                    // The 30-pixel test compares against the positions from touch start, while the
                    // zoom step uses startDis from the previous frame.
                    if (System.Math.Abs(Vector2.Distance(startpos1, startpos2) - Vector2.Distance(endpos1, endpos2)) > 30)
                    {
                        if (Input.GetTouch(0).deltaPosition.magnitude > 1 || Input.GetTouch(1).deltaPosition.magnitude > 1)
                        {
                            //3.2 计算相对移动距离，设置比例因子  
                            double deltaDis = endDis - startDis;
                            // Example: spread 400 now and 380 last frame, with deltaTime 0.02,
                            // gives 20 × 0.02 / 10 = 0.04 added to the zoom level. Pinching in
                            // makes it negative.
                            deltaDis = deltaDis * Time.deltaTime / 10.0f;

                            // 3.3 执行地图缩放
                            double level = Hotfix.IO.mapController.GetZoomLevel();
                            Hotfix.IO.mapController.SetZoomLevel(level + deltaDis);
                            Hotfix.IO.mapController.DidRender();
                        }
                    }
                    else
                    {
                        //俯视 2指同方向滑动

                        float gundongSpeed = Input.GetTouch(0).deltaPosition.y + Input.GetTouch(1).deltaPosition.y;

                        // Example: y deltas 5 and 7 with deltaTime 0.02 give 12 × 0.02 × 1.4 =
                        // 0.336. Fingers moving opposite ways mostly cancel.
                        Hotfix.IO.mapController.OverlookDelta(gundongSpeed * Time.deltaTime * 1.4f);
                    }

                }
                startDis = endDis;
                
            }

            //4、将所有数值初始化  
            if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(1).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                startpos1 = Vector2.zero;
                startpos2 = Vector2.zero;
                startDis = 0;
            }
        }
    }

    public void PCtest()
    {
        bool zoomed = false;
        //仅供PC模拟测试使用
        if (Input.GetKeyDown(KeyCode.DownArrow))//地图放大
        {
            // Each press steps the level by 0.1. Pressing both arrows in one frame leaves it
            // unchanged but still renders once.
            double zl = Hotfix.IO.mapController.GetZoomLevel() - 0.1f;
            Hotfix.IO.mapController.SetZoomLevel(zl);
            zoomed = true;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))//地图缩小
        {
            double zl = Hotfix.IO.mapController.GetZoomLevel() + 0.1f;
            Hotfix.IO.mapController.SetZoomLevel(zl);
            zoomed = true;
        }

        if (zoomed)//PC端没有角度变化
        {
            Hotfix.IO.mapController.DidRender();
        }

    }

}
