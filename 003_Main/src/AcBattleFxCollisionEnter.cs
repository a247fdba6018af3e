using UnityEngine;

/// <summary>An effect that ends (is destroyed) when it touches a stage collider, for its owner's hero.</summary>
public class AcBattleFxCollisionEnter : MonoBehaviour
{
	public AcBattleHeroControl Owner;

	private void OnTriggerEnter(Collider aOther)
	{
		if (Owner != null && aOther.transform.IsChildOf(Owner.transform))
		{
			return;
		}
		if (aOther.gameObject.layer == LayerMask.NameToLayer("StageCollider"))
		{
			Destroy(gameObject);
		}
	}
}
