/*
 * Drives the main viewer camera in one of two modes, chosen by the shared ManageData.View3D_2D
 * flag. In mode 3 the camera orbits target with mouse drag and scroll zoom; in mode 2 it stays
 * fixed and the scroll wheel only changes the orthographic size. The Switch_View_* methods put
 * target and camera at preset poses, set the mode, lock state and ViewDistanceStatus, and reload
 * the orbit angles from the new pose so Update continues from there. Each frame, Update also
 * pushes a point size and a mesh value, both derived from distance, through ManageData and
 * SingletonManager.
 */
using DataSpace;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraOrbit : MonoBehaviour
{
    /// <summary>
    /// Orbit centre; Update skips all camera work until this is assigned.
    /// </summary>
    public Transform target;

    /// <summary>
    /// In mode 3 this is the orbit radius, and in mode 2 the orthographic size. Update clamps it to
    /// distanceMin..distanceMax on every frame the pointer is off the UI, not only while scrolling,
    /// so a preset value outside that range is pulled into it.
    /// </summary>
    public float distance = 5.0f;

    public float xSpeed = 5.0f;
    public float ySpeed = 5.0f;

    public float yMinLimit = 10f;
    public float yMaxLimit = 80f;
    /// <summary>
    /// Accumulated yaw and pitch in degrees. The Switch_View_* methods reload them from the
    /// transform so that orbiting resumes from the preset pose.
    /// </summary>
    private float rotationYAxis = 0.0f;
    private float rotationXAxis = 0.0f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    public float smoothTime = 2.0f;
    /// <summary>
    /// Angular velocities built up by dragging and decayed on each mode-3 frame, which gives the
    /// orbit its glide after the mouse is released.
    /// </summary>
    private float velocityX;
    private float velocityY;

    public Transform fitpoingt;
    private Quaternion rotation;
    private Vector3 position;

    private Vector3 angles;
    [Header("俯视角参考图")]
    public Transform P_Tag_point;
    [Header("相机平移中心tag")]
    public RawImage Point_objTag;

    private Camera _camera;

    void Start()
    {
        _camera = GetComponent<Camera>();


        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;

        // The camera starts in fixed mode 2 with orbiting locked, so dragging has no effect until
        // a 3D preset unlocks it.
        Singleton<ManageData>.instance.View3D_2D = 2;

        Singleton<ManageData>.instance.LockView = true;

    }

    void Update()
    {
        // Runs on every frame, whatever the target or mode.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("UpdateSelectCloud");

        if (target)
        {
            if (Input.GetMouseButton(0) && !Singleton<ManageData>.instance.LockView)
            {
                // IsPointerOverGameObject is false only when the pointer is off the UI, so
                // dragging across panels does not spin the camera.
                if (EventSystem.current.IsPointerOverGameObject() == false)
                {
                    xSpeed = Singleton<ManageData>.instance.Mouse_X;
                    // Horizontal input is multiplied by distance, so the same mouse movement turns
                    // the view faster the farther out the camera sits. The speeds are reread from
                    // ManageData on every drag frame, replacing the inspector values.
                    velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;

                    ySpeed = Singleton<ManageData>.instance.Mouse_Y;
                    velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;

                    Point_objTag.gameObject.SetActive(true);
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SetPoint_objTag");

                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                Point_objTag.gameObject.SetActive(false);
            }

            if (Singleton<ManageData>.instance.View3D_2D == 3)
            {
                // thirdPerson 
                rotationYAxis += velocityX;
                rotationXAxis -= velocityY;

                // ClampAngle keeps pitch inside yMinLimit..yMaxLimit, which is 10..80 with the
                // defaults.
                rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

                rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);


                if (EventSystem.current.IsPointerOverGameObject() == false)
                {
                    distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * Singleton<ManageData>.instance.MouseScrollWhellSpeed, distanceMin, distanceMax);
                }

                // Point size grows with distance: at 30.5 it is 0/369.5*0.94+0.06 = 0.06.
                Singleton<ManageData>.instance.PointCloudSize = MapValue(distance, 30.5f, 400f, 0.06f, 1f);

                var negDistance = new Vector3(0, 0, -distance);

                // Rotating (0,0,-distance) by the orbit rotation and adding target's position
                // places the camera distance units behind target, facing it.
                position = rotation * negDistance + target.position;

                transform.rotation = rotation;
                transform.position = position;

                // Velocities decay toward zero at rate deltaTime*SomeTime. If SomeTime is zero
                // they never decay, and the orbit keeps turning.
                velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * Singleton<ManageData>.instance.SomeTime);
                velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * Singleton<ManageData>.instance.SomeTime);

                // At distance 30.5 this sends 27.5/397*0.6+0.15 ≈ 0.192.
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", MapValue(distance, 3f, 400f, 0.15f, 0.75f));

            }
            if (Singleton<ManageData>.instance.View3D_2D == 2)
            {
                if (EventSystem.current.IsPointerOverGameObject() == false)
                {
                    distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * Singleton<ManageData>.instance.MouseScrollWhellSpeed, distanceMin, distanceMax);
                }

                // In mode 2, zoom works only through orthographicSize; position and rotation stay
                // where the preset left them.
                _camera.orthographicSize = distance;

                Singleton<ManageData>.instance.PointCloudSize = MapValue(distance, 3f, 400f, 0.06f, 1f);

                // These per-frame values replace the ones the Top presets send. After
                // Switch_View_Top_400 sets distance 291, the next frame sends about 0.59 instead
                // of 0.75, and sets the point size to about 0.74.
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", MapValue(distance, 3f, 400f, 0.15f, 0.75f));
            }

        }
    }


    /// <summary>
    /// For value 25 mapped from 3..400 to 0.06..1, this gives 22/397*0.94+0.06 ≈ 0.112. Math.Abs
    /// keeps the result non-negative.
    /// </summary>
    private float MapValue(float value, float inputMin, float inputMax, float outputMin, float outputMax)
    {
        return Math.Abs(((value - inputMin) / (inputMax - inputMin)) * (outputMax - outputMin) + outputMin);
    }


    /// <summary>
    /// Wraps angle into -360..360 by whole turns, then clamps it. For example, 370 becomes 10 and
    /// then clamps to at least min, while -30 is left as is and is raised to min.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        while (angle < -360)
            angle += 360;
        while (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Top-down orthographic preset: locks orbiting, switches to mode 2 and sets orthographicSize
    /// equal to distance. The next Update, which copies distance into orthographicSize, therefore
    /// keeps 25.
    /// </summary>
    public void Switch_View_Top()
    {
        target.position = new Vector3(-3, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(0, 50, 0);
        transform.position = position;

        distance = 25;

        // Reading the angles back from the transform keeps the stored yaw and pitch in step with
        // the pose set above; without this, a later orbit would jump back to the old angles.
        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.15f);

        // ViewDistanceStatus records which preset is active: 1 here, 2 for the 3D presets, and the
        // range number for the Top_N presets.
        Singleton<ManageData>.instance.ViewDistanceStatus = 1;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 25;

    }


    public void Switch_View_Right()
    {
        target.position = new Vector3(-4f, 1.25f, 0);

        rotation = Quaternion.Euler(170f, -270f, -180f);
        transform.rotation = rotation;
        position = new Vector3(-2.11f, 1.5f, 0);
        transform.position = position;

        // In mode 3 the next Update rebuilds both position and rotation from target, this distance
        // and the reloaded angles, with pitch clamped to yMinLimit..yMaxLimit. This replaces the
        // pose set just above.
        distance = 2f;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.15f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 2;
        Singleton<ManageData>.instance.View3D_2D = 3;
        Singleton<ManageData>.instance.LockView = false;
        Singleton<ManageData>.instance.SelectStatus = 0;
        _camera.orthographic = false;
        _camera.usePhysicalProperties = true;
        _camera.fieldOfView = 45;
    }


    public void Switch_View_Right_1()
    {
        target.position = new Vector3(-4.564f, 4.45f, 0);

        rotation = Quaternion.Euler(151f, -270f, -180.0f);
        transform.rotation = rotation;
        position = new Vector3(16.5f, 14f, 0);
        transform.position = position;

        distance = 50f;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.15f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 2;
        Singleton<ManageData>.instance.View3D_2D = 3;
        Singleton<ManageData>.instance.LockView = false;
        Singleton<ManageData>.instance.SelectStatus = 0;
        _camera.orthographic = false;
        _camera.usePhysicalProperties = true;
        _camera.fieldOfView = 45;
    }

    /// <summary>
    /// Perspective preset; unlike the side presets, it leaves fieldOfView at its current value.
    /// </summary>
    public void Switch_View_Persp()
    {
        target.position = new Vector3(-7f,3.9f,3.9f);
        rotation = Quaternion.Euler(20, -128, 0);
        transform.rotation = rotation;
        position = new Vector3(-0.86f, 46.9f, -5.36f);
        transform.position = position;

        distance = 30.5f;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;


        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.15f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 2;
        Singleton<ManageData>.instance.View3D_2D = 3;
        Singleton<ManageData>.instance.LockView = false;
        Singleton<ManageData>.instance.SelectStatus = 0;
        _camera.orthographic = false;
        _camera.usePhysicalProperties = true;

    }

    /// <summary>
    /// The Top_N presets share one rotation and differ in target/camera x, distance, orthographic
    /// size and mesh value, all of which grow with N; for example, Top_100 uses x -41 and size 78.
    /// </summary>
    public void Switch_View_Top_50()
    {
        target.position = new Vector3(-20, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(-20, 50f, 0);
        transform.position = position;

        distance = 40;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.15f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 50;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 40;

    }

    public void Switch_View_Top_100()
    {
        target.position = new Vector3(-41, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(-41f, 50, 0);
        transform.position = position;

        distance = 78;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.3f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 100;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 78;

    }

    public void Switch_View_Top_200()
    {
        target.position = new Vector3(-82, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(-82, 50, 0);
        transform.position = position;

        distance = 150;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.45f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 200;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 150;

    }

    public void Switch_View_Top_300()
    {
        target.position = new Vector3(-125, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(-125f, 50, 0);
        transform.position = position;

        distance = 223f;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.6f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 300;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 223;

    }

    public void Switch_View_Top_400()
    {
        target.position = new Vector3(-168, 50, 0);

        rotation = Quaternion.Euler(90, -180, -90);
        transform.rotation = rotation;
        position = new Vector3(-168, 50f, 0);
        transform.position = position;

        distance = 291;

        angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("Switch_testMesh", 0.75f);

        Singleton<ManageData>.instance.ViewDistanceStatus = 400;
        Singleton<ManageData>.instance.View3D_2D = 2;
        Singleton<ManageData>.instance.LockView = true;

        _camera.orthographic = true;
        _camera.orthographicSize = 291;

    }
}
