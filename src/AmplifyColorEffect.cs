/*
 * Exposes the inherited AmplifyColorBase effect as a component that also runs in edit mode and the
 * scene view.
 */
using UnityEngine;
using Serialization = System.Runtime.Serialization;

[AddComponentMenu( "Image Effects/Amplify Color" ), ExecuteInEditMode, ImageEffectAllowedInSceneView]
[ImageEffectTransformsToLDR]
public sealed class AmplifyColorEffect : AmplifyColorBase
{

}
