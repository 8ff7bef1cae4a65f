/*
 * Lets the user pick an object in playback mode by releasing the left mouse button over the scene.
 * The ray is cast from this GameObject's own camera, and the hit object's tag decides the result.
 * Tracking boxes and obstacle boxes send a text summary to Show_TrackBoxInfo, while point-cloud
 * hits are routed by the shared SelectStatus to one of two popups. All display goes through
 * SingletonManager.InvokeMethod by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Feature_SelectPointCloud : MonoBehaviour
{
    Vector3 screenPosition = Vector3.zero;
    Camera _camera;
    string info = "";

    GameObject gameObj;
    void Start()
    {
        _camera = Camera.main;
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(UpdateSelectCloud);
    }

    private void UpdateSelectCloud()
    {
        // Clicks are ignored outside mode 3.
        if (Singleton<ManageData>.instance._sysStatus.mode == 3)
        {
            if (Input.GetMouseButtonUp(0) // 检测是否点击鼠标左键
            &&
            !EventSystem.current.IsPointerOverGameObject())
            {
                {
                    // Only colliders on layers 6, 12 and 14 can be hit.
                    LayerMask mask = 1 << 14 | 1 << 12 | 1 << 6;
                    // The camera's height above y = 0 is passed as the depth of the screen point.
                    float distance = gameObject.GetComponent<Camera>().transform.position.y;
                    Vector3 v3input = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
                    Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(v3input);
                    RaycastHit hit;
                    // Hits beyond 2000 units are ignored.
                    if (Physics.Raycast(ray, out hit, 2000f, mask)) // 从屏幕位置点击处向场景中发射一条射线，存储碰撞信息到ray.hit中
                    {

                        // The line is visible only in the Scene view, for two seconds.
                        Debug.DrawLine(ray.origin, hit.point, Color.red, 2.0f);
                        gameObj = hit.collider.gameObject; // 获取射线碰撞到的对象
                        // Uses the main camera, which may differ from the camera that cast the
                        // ray.
                        screenPosition = _camera.WorldToScreenPoint(gameObj.transform.position);//3d物体在屏幕的坐标
                        // Tags are tested one after another, so an object whose tag matches none
                        // of the three is ignored.
                        if (gameObj.tag.Equals("TrackBox"))
                        {
                            info = "";
                            var item = gameObj.GetComponentInParent<TrackingBoxProperty>().trackingBox1;
                            // Values show up to four decimals with trailing zeros dropped, so
                            // 1.50000 becomes 1.5; Height and the status fields use default
                            // formatting.
                            info = "TrackBoxId:" + item.ObjectId.ToString()
                                        + "\nX:" + item.CenterX.ToString("0.####")
                                        + "\nY:" + item.CenterY.ToString("0.####")
                                        + "\nZ:" + item.CenterZ.ToString("0.####")
                                        + "\nL:" + item.Length.ToString("0.####")
                                        + "\nW:" + item.Width.ToString("0.####")
                                        + "\nH:" + item.Height.ToString()
                                        + "\nVel:" + item.vel.ToString("0.####")
                                        + "\nVel_x_mps:" + item.vel_x_mps.ToString("0.####")
                                        + "\nVel_y_mps:" + item.vel_y_mps.ToString("0.####")
                                        + "\nYawrate:" + item.yawrate.ToString("0.####")
                                        + "\nHeading:" + item.heading.ToString("0.####")
                                        + "\nAcceleration:" + item.acceleration.ToString("0.####")
                                        + "\nMoving_status:" + item.moving_status.ToString()
                                        + "\nLife_counter:" + item.life_counter.ToString()
                                        + "\nLost_counter:" + item.lost_counter.ToString()
                                        + "\nObserved_status:" + item.observed_status.ToString()
                                        + "\nGhost_type:" + item.ghost_type.ToString();
                            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Show_TrackBoxInfo", info);//popup轨迹框
                        }
                        if (gameObj.tag.Equals("obstacleBox"))
                        {
                            info = "";
                            var item = gameObj.GetComponentInParent<Freespaceobstacle_Property>();
                            // Builds three lines: the ID, top Z and bottom Z.
                            info = $"ObstacleBoxID:{item.obstacleBoxID}\n" + $"topZ:{item.topZ}\n" + $"bottomZ:{item.bottomZ}";
                            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Show_TrackBoxInfo", info);//popup障碍物区域框ID
                        }

                        if (gameObj.tag.Equals("PointSelectTag"))//点云被选中
                        {
                            var item = gameObj.GetComponentInParent<ColliderBox_Property>();
                            // Status 1 opens the detailed point popup in Feature_PointCloud_2D,
                            // and 0 and 4 show the point's text info. Status 2, 3 or any other
                            // value does nothing.
                            switch (Singleton<ManageData>.instance.SelectStatus)
                            {
                                case 1:
                                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Show_SelectPointCloud_Popup", item.pointCloudV4info);
                                    break;
                                case 2://点云框
                                case 3:
                                    break;
                                case 0:
                                case 4:
                                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ShowpointinfoPopup", item.pointCloudV4info);//点云字体信息
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }

}
