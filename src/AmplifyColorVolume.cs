/*
 * Tells an effect that it entered or left this box volume when that effect's 3D trigger proxy
 * crosses it.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider ) ), AddComponentMenu( "Image Effects/Amplify Color Volume" )]
public class AmplifyColorVolume : AmplifyColorVolumeBase
{
	void OnTriggerEnter( Collider other )
	{
		AmplifyColorTriggerProxy proxy = other.GetComponent<AmplifyColorTriggerProxy>();
		// The event counts only if the effect uses volumes and this object's layer bit is in its
		// mask. For example, layer 8 gives bit 1 << 8 = 256.
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( proxy.OwnerEffect.VolumeCollisionMask & ( 1 << gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.EnterVolume( this );
		}
	}

	void OnTriggerExit( Collider other )
	{
		AmplifyColorTriggerProxy proxy = other.GetComponent<AmplifyColorTriggerProxy>();
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( proxy.OwnerEffect.VolumeCollisionMask & ( 1 << gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.ExitVolume( this );
		}
	}
}
