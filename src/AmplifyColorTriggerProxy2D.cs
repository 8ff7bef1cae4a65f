/*
 * The 2D twin of the sphere proxy: a kinematic circle trigger that copies Reference each
 * LateUpdate so 2D volumes can detect it.
 */
using UnityEngine;

[RequireComponent( typeof( Rigidbody2D ) ), RequireComponent( typeof( CircleCollider2D ) ), AddComponentMenu( "" )]
public class AmplifyColorTriggerProxy2D : AmplifyColorTriggerProxyBase
{
	private CircleCollider2D circleCollider;
	private Rigidbody2D rigidBody;

	void Start()
	{
		circleCollider = GetComponent<CircleCollider2D>();
		circleCollider.radius = 0.01f;
		circleCollider.isTrigger = true;

		rigidBody = GetComponent<Rigidbody2D>();
		// Zero gravity and a kinematic body mean it moves only through the LateUpdate copy below,
		// while still firing trigger events.
		rigidBody.gravityScale = 0.0f;
		rigidBody.isKinematic = true;
	}

	void LateUpdate()
	{
		transform.position = Reference.position;
		transform.rotation = Reference.rotation;
	}
}
