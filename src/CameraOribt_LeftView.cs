/*
 * Handles a fixed side camera whose scroll wheel only changes orthographicSize, and sets the
 * shared point size from that distance on every frame. The Switch_View_Left* presets move the
 * camera along x at a fixed z and set distance, which the next LateUpdate applies.
 */
using DataSpace;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraOribt_LeftView : MonoBehaviour
{
    public float distance = 30.0f;
    public float xSpeed = 2.0f;

    public float ySpeed = 2.0f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    public float smoothTime = 2.0f;

    private Quaternion rotation;
    private Vector3 position;
    private Camera _camera;

    private float velocityX;
    private float velocityY;

    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        if (EventSystem.current.IsPointerOverGameObject() == false)
        {
            // The clamp runs on every frame the pointer is off the UI, so a preset's distance
            // holds only if it lies within distanceMin..distanceMax. Each scroll unit changes the
            // distance by 5.
            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
        }

        var negDistance = new Vector3(0, 0, -distance);

        velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
        velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

        // Distance is applied only as orthographicSize; position and rotation come solely from the
        // presets.
        this._camera.transform.GetComponent<Camera>().orthographicSize = distance;

        // For distance 30 this gives |-0.5/469.5*0.9+0.1| ≈ 0.099. LateUpdate runs after every Update,
        // so while CameraOrbit is also active, this value replaces the one it wrote.
        Singleton<ManageData>.instance.PointCloudSize = MapValue(distance, 30.5f, 500f, 0.10f, 1f);
    }

    private float MapValue(float value, float inputMin, float inputMax, float outputMin, float outputMax)
    {
        return Math.Abs(((value - inputMin) / (inputMax - inputMin)) * (outputMax - outputMin) + outputMin);
    }


    public void Switch_View_Left()
    {
        rotation = Quaternion.Euler(0, -180, 0);
        transform.rotation = rotation;
        position = new Vector3(-20f, 0, 383);

        transform.position = position;

        distance = 30;
    }

    public void Switch_View_Left_50()
    {
        rotation = Quaternion.Euler(0, -180, 0);
        transform.rotation = rotation;
        position = new Vector3(-64.6f, 0, 383);

        transform.position = position;

        distance = 50;
    }

    public void Switch_View_Left_100()
    {
        rotation = Quaternion.Euler(0, -180, 0);
        transform.rotation = rotation;
        position = new Vector3(-120f, 0, 383);
        transform.position = position;

        distance = 100;
    }

    public void Switch_View_Left_200()
    {
        rotation = Quaternion.Euler(0, -180, 0);
        transform.rotation = rotation;
        position = new Vector3(-230f, 0, 383);
        transform.position = position;

        distance = 200;
    }

    public void Switch_View_Left_300()
    {
        // Euler y values of 180 and -180 give the same rotation, so all the Left presets face the
        // same way.
        rotation = Quaternion.Euler(0, 180, 0);
        transform.rotation = rotation;
        position = new Vector3(-360f, 0, 383);

        transform.position = position;

        distance = 300;
    }

    public void Switch_View_Left_400()
    {
        rotation = Quaternion.Euler(0, 180, 0);
        transform.rotation = rotation;
        position = new Vector3(-460f, 0, 383);

        transform.position = position;

        distance = 400;
    }
}
