// Plain stand-in for the third-party Amplify Color asset's AmplifyColorBase (its source is not here). Only the members the scripts use.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
    public bool UseVolumes = false;
    public int VolumeCollisionMask = ~0;

    // Nothing is drawn here, so entering or leaving a volume changes no colour grading.
    public void EnterVolume(AmplifyColorVolumeBase volume)
    {
    }

    public void ExitVolume(AmplifyColorVolumeBase volume)
    {
    }
}
