/*
 * Tells an effect that it entered or left this 2D box when the effect's 2D trigger proxy crosses
 * it.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider2D ) ), AddComponentMenu( "Image Effects/Amplify Color Volume 2D" )]
public class AmplifyColorVolume2D : AmplifyColorVolumeBase
{
	void OnTriggerEnter2D( Collider2D other )
	{
		AmplifyColorTriggerProxy2D proxy = other.GetComponent<AmplifyColorTriggerProxy2D>();
		// 3D proxies are ignored here. The same checks apply as for 3D volumes: volumes must be
		// enabled, and this layer's bit must be set in VolumeCollisionMask.
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( proxy.OwnerEffect.VolumeCollisionMask & ( 1 << gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.EnterVolume( this );
		}
	}

	void OnTriggerExit2D( Collider2D other )
	{
		AmplifyColorTriggerProxy2D proxy = other.GetComponent<AmplifyColorTriggerProxy2D>();
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( proxy.OwnerEffect.VolumeCollisionMask & ( 1 << gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.ExitVolume( this );
		}
	}
}
