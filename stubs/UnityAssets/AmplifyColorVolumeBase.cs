// Plain stand-in for the third-party Amplify Color asset's AmplifyColorVolumeBase (its source is not here). Only the members the scripts use.
using UnityEngine;

public class AmplifyColorVolumeBase : MonoBehaviour
{
}
