/*
 * Drives the top part of a tesla coil. TurnOn moves its in/out effect's target to the given
 * position and plays it in, TurnOff plays it out, and OnTurnOnEnd and OnTurnOffEnd expose that
 * effect's end streams, or null when the effect is absent. Update spins a propeller that ramps up
 * and down over one second of game time and disables itself once fully stopped.
 */
using UniRx;
using UnityEngine;

public class AcBattleSkillTeslaCoilTop : MonoBehaviour
{
	public IObservable<Unit> OnTurnOnEnd
	{
		get
		{
			return ( inOutEffect != null ) ? inOutEffect.OnInEffectEnd : null;
		}
	}

	public IObservable<Unit> OnTurnOffEnd
	{
		get
		{
			return ( inOutEffect != null ) ? inOutEffect.OnOutEffectEnd : null;
		}
	}

	[SerializeField]
	private Transform propellerTransform;

	private AcBattleFxInOutEffect inOutEffect;
	private bool isTurnOn = false;
	private float currentTime;

	public float PropellerMaxSpeed = 1080f;
	public float PropellerAccelerationTime = 1f;
	public AnimationCurve PropellerCurve = AnimationCurve.Linear( 0f, 0f, 1f, 1f );

	private void Awake()
	{
		inOutEffect = GetComponent<AcBattleFxInOutEffect>();
	}

	// コイルのトップ位置を指定位置に合わせて起動する
	public void TurnOn( Vector3 localTopPosition )
	{
		if ( inOutEffect != null )
		{
			// Keeps the top alive after it plays out, so it can be turned on again.
			inOutEffect.DestroyWhenOut = false;
			inOutEffect.InEffect.Position.To = localTopPosition;
			// The out effect starts from where the in effect ends, so the top does not jump.
			inOutEffect.OutEffects[0].Position.From = localTopPosition;
			inOutEffect.PlayIn( false );
		}

		isTurnOn = true;
		enabled = true;
	}

	public void TurnOff()
	{
		if ( inOutEffect != null )
		{
			inOutEffect.PlayOut( false, 0 );
		}

		isTurnOn = false;
	}

	private void Update()
	{
		if ( isTurnOn )
		{
			if ( currentTime < 1f )
			{
				currentTime += AcGameTimer.Obj.deltaTime;
				currentTime = Mathf.Min( currentTime, 1f );
			}
		}
		else
		{
			if ( currentTime > 0f )
			{
				currentTime -= AcGameTimer.Obj.deltaTime;
				if ( currentTime <= 0f )
				{
					currentTime = 0f;
					enabled = false;
				}
			}
		}
		// Degrees per second. Example: currentTime 0.5 with the linear curve gives 540.
		float deltaRotation = ( PropellerCurve.Evaluate( currentTime ) * PropellerMaxSpeed );
		Vector3 angles = propellerTransform.localEulerAngles;
		angles.y += deltaRotation * AcGameTimer.Obj.deltaTime;
		while ( angles.y >= 360f )
		{
			angles.y -= 360f;
		}
		propellerTransform.localEulerAngles = angles;
	}
}
