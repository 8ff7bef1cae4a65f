/*
 * Shows the radar's active error codes in twenty UI text slots, refreshing them each time the
 * shared SingletonManager invokes the attached callback. Slot i always mirrors err[i], and a zero
 * code clears its slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackDataRadarActionerror : MonoBehaviour
{
    public List<BackDataRadarActionerrorpProperty> AllErrorObjs = new List<BackDataRadarActionerrorpProperty>();
    void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowRadarActionerror);
    }

    private void ShowRadarActionerror()
    {
        if (Singleton<ManageData>.instance._radarSystemData.active_error.err != null)
        {
            // Assumes both err and AllErrorObjs hold at least twenty entries; fewer would throw an
            // index exception.
            for (int i = 0; i < 20; i++)
            {
                if (Singleton<ManageData>.instance._radarSystemData.active_error.err[i] != 0)
                {
                    // Codes become uppercase hex keys, so 26 looks up "1A"; an unknown code is
                    // shown as the raw hex text.
                    if (Singleton<ManageData>.instance._allradarActionerror.ContainsKey(Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X")))
                    {

                        AllErrorObjs[i].SetRadarActionerrortext(Singleton<ManageData>.instance._allradarActionerror[Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X")]);
                    }
                    else
                    {
                        AllErrorObjs[i].SetRadarActionerrortext(Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X"));
                    }
                }
                else
                {
                    AllErrorObjs[i].SetRadarActionerrortext("");
                }
            }

        }

    }
    private void OnApplicationQuit()
    {
    }
}
