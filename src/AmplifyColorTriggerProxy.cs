/*
 * Keeps a tiny kinematic trigger sphere glued to Reference every frame, so 3D volume colliders can
 * detect where the owning effect is.
 */
using UnityEngine;

[RequireComponent( typeof( Rigidbody ) ), RequireComponent( typeof( SphereCollider ) ), AddComponentMenu( "" )]
public class AmplifyColorTriggerProxy : AmplifyColorTriggerProxyBase
{
	private SphereCollider sphereCollider;
	private Rigidbody rigidBody;

	void Start()
	{
		sphereCollider = GetComponent<SphereCollider>();
		// The 0.01 radius makes the proxy act as a point probe, so volume entry follows the
		// reference position rather than an extent.
		sphereCollider.radius = 0.01f;
		sphereCollider.isTrigger = true;

		rigidBody = GetComponent<Rigidbody>();
		rigidBody.useGravity = false;
		rigidBody.isKinematic = true;
	}

	void LateUpdate()
	{
		transform.position = Reference.position;
		transform.rotation = Reference.rotation;
	}
}
