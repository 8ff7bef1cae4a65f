/*
 * Holds what a proxy needs: the transform it follows and the effect it reports volume changes to.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class AmplifyColorTriggerProxyBase : MonoBehaviour
{
	public Transform Reference;
	public AmplifyColorBase OwnerEffect;
}
