using DataSpace;
using Google.Protobuf.Collections;
using Simulation.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeatureTrafficLight : MonoBehaviour
{
    public GameObject TrafficLightParentObj;

    public GameObject TrafficLightPrefab;

    List<LightProperty> tempAllLightProperty = new List<LightProperty>();

    int boxlenght;
    int tempboxlenght;
    void Start()
    {
        StartCoroutine(Feature_DrawTrafficLight());
    }

    IEnumerator Feature_DrawTrafficLight()
    {
        RepeatedField<TrafficLight> allTrafficLight = new RepeatedField<TrafficLight>();

        if (TrafficLightParentObj.transform.childCount == 0)
        {
            for (int i = 0; i < 100; i++)
            {
                GameObject newTrackbox = Instantiate(TrafficLightPrefab, TrafficLightParentObj.transform);

                tempAllLightProperty.Add(newTrackbox.GetComponent<LightProperty>());

                newTrackbox.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            if (Singleton<ManageData>.instance._trafficLightInfo.LightInfo != null)
            {
                allTrafficLight = Singleton<ManageData>.instance._trafficLightInfo.LightInfo;
            }

            boxlenght = allTrafficLight.Count;

            if (tempboxlenght < boxlenght)
            {
                tempboxlenght = boxlenght;
            }
            else
            {
                HideTrackingBoxObj(boxlenght);
            }
            if (boxlenght > 0)
            {
                for (int i = 0; i < boxlenght; i++)
                {
                    tempAllLightProperty[i].UpdateLightStatus(allTrafficLight[i]);

                    tempAllLightProperty[i].gameObject.SetActive(true);
                }
            }
            else
            {
                HideTrackingBoxObj(0);
            }
        }
    }

    void HideTrackingBoxObj(int startindex)
    {
        for (int i = startindex; i < tempboxlenght; i++)
        {
            tempAllLightProperty[i].gameObject.SetActive(false);
        }
    }
}
