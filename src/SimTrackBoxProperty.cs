/*
 * Places one tracked object. It hides the box and both models, then sizes the box from width,
 * height and length and turns it by heading + 90 degrees about Y. Type 1 uses bus_1 and every
 * other type uses car_2. In 3D mode the model is shown, otherwise the box is shown, and the model
 * is moved either way.
 */
using Simulation.Data;
using UnityEngine;

public class SimTrackBoxProperty : MonoBehaviour
{
    Vector3 center = Vector3.zero;
    Vector3 carModePostion = Vector3.zero;
    Vector3 scale = Vector3.one;

    public GameObject trackBoxObj;
    public int type;

    public GameObject bus_1;
    public GameObject car_2;

    void OnEnable()
    {}

    void Start()
    {}

    public void UpdateTrackBox(TrackBox trackBox)
    {
        // Hiding all three first ensures only the object chosen below stays visible after a type
        // or mode change.
        OnInitialized();
        type = trackBox.Type;
        center.x = trackBox.CenterPos.X * 1;
        // Raised by half the height so the box's base sits at CenterPos.Y.
        center.y = trackBox.CenterPos.Y + trackBox.Height / 2;
        center.z = trackBox.CenterPos.Z * 1;

        carModePostion.x = trackBox.CenterPos.X * 1;
        // The models keep the raw Y, because their placement does not depend on the height.
        carModePostion.y = trackBox.CenterPos.Y;
        carModePostion.z = trackBox.CenterPos.Z * 1;
        scale.x = trackBox.Width;
        scale.y = trackBox.Height;
        scale.z = trackBox.Length;
        trackBoxObj.transform.localScale = scale;
        trackBoxObj.transform.position = center;
        trackBoxObj.transform.eulerAngles = new Vector3(0, trackBox.Heading + 90, 0);


        if (type == 1)
        {
            if (ManageData.instance._isSwitch3DMode)
                bus_1.SetActive(true);
            else
                trackBoxObj.SetActive(true);

            bus_1.transform.position = carModePostion;
            bus_1.transform.eulerAngles = new Vector3(0, trackBox.Heading + 90, 0);
        }
        else
        {
            if (ManageData.instance._isSwitch3DMode)
                car_2.SetActive(true);
            else
                trackBoxObj.SetActive(true);

            car_2.transform.position = carModePostion;
            car_2.transform.eulerAngles = new Vector3(0, trackBox.Heading + 90, 0);
        }
    }

    private void OnInitialized()
    {
        bus_1.SetActive(false);
        car_2.SetActive(false);
        trackBoxObj.SetActive(false);
    }
}
