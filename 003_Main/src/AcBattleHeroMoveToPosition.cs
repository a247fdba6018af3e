/*
 * Every frame re-sends TargetPosition to the AcBattleHeroControl on this object, so setting the
 * field steers the hero.
 */
using UnityEngine;

[RequireComponent(typeof(AcBattleHeroControl))]
public class AcBattleHeroMoveToPosition : MonoBehaviour
{
	private AcBattleHeroControl battleHeroControl;

	public Vector3 TargetPosition;

	private void Awake()
	{
		this.battleHeroControl = base.GetComponent<AcBattleHeroControl>();
	}

	private void Update()
	{
		this.battleHeroControl.SetTarget(this.TargetPosition, null, true);
	}
}
