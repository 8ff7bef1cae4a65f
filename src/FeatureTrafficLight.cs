/*
 * Every 0.02 s, mirrors the shared traffic-light list onto a pool of LightProperty objects,
 * passing light i to entry i and showing it. tempLightCount holds the largest light count seen.
 * Entries from the current count up to that mark are hidden, so lights missing from a frame
 * disappear. When LightInfo is null the last list is reused.
 */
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

    /// <summary>
    /// Pool of 100 made only when the parent has no children; it has no growth step.
    /// </summary>
    List<LightProperty> tempAllLightProperty = new List<LightProperty>();

    int lightCount;
    int tempLightCount;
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
                GameObject newLight = Instantiate(TrafficLightPrefab, TrafficLightParentObj.transform);

                tempAllLightProperty.Add(newLight.GetComponent<LightProperty>());

                newLight.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            // A null LightInfo keeps the previous list, so the last light states stay shown.
            if (Singleton<ManageData>.instance._trafficLightInfo.LightInfo != null)
            {
                allTrafficLight = Singleton<ManageData>.instance._trafficLightInfo.LightInfo;
            }

            lightCount = allTrafficLight.Count;

            // Example: a peak of 5 lights and 3 now hides entries 3 and 4; a rising count needs no
            // hiding.
            if (tempLightCount < lightCount)
            {
                tempLightCount = lightCount;
            }
            else
            {
                HideLightObj(lightCount);
            }
            if (lightCount > 0)
            {
                for (int i = 0; i < lightCount; i++)
                {
                    tempAllLightProperty[i].UpdateLightStatus(allTrafficLight[i]);

                    tempAllLightProperty[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // With no lights, every entry up to the high-water mark is hidden.
                HideLightObj(0);
            }
        }
    }

    /// <summary>
    /// Hides entries from startindex up to tempLightCount.
    /// </summary>
    void HideLightObj(int startindex)
    {
        for (int i = startindex; i < tempLightCount; i++)
        {
            tempAllLightProperty[i].gameObject.SetActive(false);
        }
    }
}
