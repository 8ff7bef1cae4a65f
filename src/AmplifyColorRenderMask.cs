/*
 * Adds no code of its own. The attributes require a Camera and an AmplifyColorEffect on the same
 * object.
 */
using UnityEngine;

[RequireComponent( typeof( Camera ) ), RequireComponent( typeof( AmplifyColorEffect ) ), AddComponentMenu( "Image Effects/Amplify Color Render Mask" ), ExecuteInEditMode]
public class AmplifyColorRenderMask : AmplifyColorRenderMaskBase
{
}
