/*
 * Shows one traffic light. Status 1, 2 or 3 gives the red, green or yellow object its lit material
 * and gives the other two mat_black, while any other status leaves all materials as they were. The
 * light is then moved to the light's X, Y and Z.
 */
using Simulation.Data;
using UnityEngine;

public class LightProperty : MonoBehaviour
{
    public GameObject red;
    public GameObject yellow;
    public GameObject green;
    public Material mat_red;
    public Material mat_yellow; 
    public Material mat_green;
    public Material mat_black;

    void Start()
    {}


    public void UpdateLightStatus(TrafficLight trafficLight)
    {
        switch (trafficLight.Status)
        {
            case 1:
                red.GetComponent<Renderer>().material = mat_red;
                green.GetComponent<Renderer>().material = mat_black;
                yellow.GetComponent<Renderer>().material = mat_black;
                break;
            case 2:
                green.GetComponent<Renderer>().material = mat_green;
                red.GetComponent<Renderer>().material = mat_black;
                yellow.GetComponent<Renderer>().material = mat_black;
                break;
            case 3:
                yellow.GetComponent<Renderer>().material = mat_yellow;
                green.GetComponent<Renderer>().material = mat_black;
                red.GetComponent<Renderer>().material = mat_black;
                break;
            default:
                break;
        }

        // The position is applied for every status, including unknown ones.
        transform.position = new Vector3(1 * trafficLight.X, trafficLight.Y, 1 * trafficLight.Z);
    }
}
