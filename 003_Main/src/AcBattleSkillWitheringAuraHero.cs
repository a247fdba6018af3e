/*
 * Runs one hero's aura skill, which owns a separate trigger field object and a looping visual
 * effect. Initialize creates both idle, TurnOn starts them and TurnOff stops them. Update counts
 * the remaining time down and ends the skill when time runs out, the battle stops or the hero
 * dies, playing an end sound once near the finish. LateUpdate keeps the field on the hero and
 * holds the effect at the rotation captured at start. OnDestroy destroys the field object, which
 * is created on its own rather than under this hero.
 */
using UnityEngine;



public class AcBattleSkillWitheringAuraHero : MonoBehaviour
{
	/// <summary>
	/// The range is divided by this radius to get the effect scale, so a range of 3 scales the
	/// effect by 3 on every axis.
	/// </summary>
	private const float ReferenceEffectRadius = 1f;

	private AcBattleSkillWitheringAuraField	field;
	private AcBattleHeroControl				heroControl;
	private float							duration;
	/// <summary>
	/// Seconds left; 0 means idle, and Update does nothing while it is not positive.
	/// </summary>
	private float							lifeTime;
	private AcBattleFxInOutEffect			effect;
	private float							effectScale;
	private Quaternion						effectRotation;
	private Transform						effectTransform;

	private AcHeroColorChange				heroColorChange;
	private bool							isEndSePlayed;
	/// <summary>
	/// The end sound plays on the first frame lifeTime is at or below this; with a duration of 10
	/// that is about 8.5 s after TurnOn.
	/// </summary>
	private float							endSePlayTimeDelta = 1.5f;

	public AcBattleSkillWitheringAuraHero()
	: base()
	{
	}

	private void Start()
	{
		heroColorChange = this.GetComponentInChildren<AcHeroColorChange>();
	}

	// スキル発動時
	public void Initialize(AcBattleHeroControl heroControl, float range, float duration, float attackDefenceDownRatio, float speedDownRatio, float debuffDuration)
	{
		this.heroControl = heroControl;
		// Must be set before CreateField, which passes duration on as the field's skill duration.
		this.duration = duration;

		// エフェクトの拡大率をレンジに比率をあわせる
		effectScale = range / ReferenceEffectRadius;

		// フィールド作成
		field = CreateField(range, attackDefenceDownRatio, speedDownRatio, debuffDuration);
		field.gameObject.SetActive(false);

		// エフェクトの準備だけ
		PrepareEffect();
	}

	private void PrepareEffect()
	{
		// エフェクト
		Transform reference = this.transform.FindDeepChild("Character1_Reference") ?? this.transform;
		GameObject fxObject = Singleton<AcBattleFactory>.Instance.CreateEffect
		(
			"fx_ex00_special_loop",
			Vector3.zero,
			Quaternion.identity,
			Vector3.one,
			1f,
			reference,
			true
		);

		if (fxObject != null)
		{
			effectTransform = fxObject.transform;
			effect = fxObject.GetComponent<AcBattleFxInOutEffect>();
			if (effect != null)
			{
				// 退場時に破棄
				effect.DestroyWhenOut = true;
				effect.InactivateInsteadDestroyWhenOut = true;
			}
			// The effect is created hidden; TurnOn starts it through PlayIn.
			fxObject.SetActive(false);
		}
	}

	// スキル使用可能時
	public void TurnOn()
	{
		isEndSePlayed = false;

		if (field != null)
		{
			// Deactivating first makes Unity raise disable and then enable again on the field's
			// components, even when the field is already active.
			field.gameObject.SetActive(false);
			field.gameObject.SetActive(true);
			lifeTime = duration;

			// エフェクト
			if (effect != null)
			{
				effect.PlayIn();

				// エフェクトのスケール補正
				effect.InitialScale = new Vector3(effectScale, effectScale, effectScale);

				// The starting rotation is frozen here and reapplied in LateUpdate, so the effect
				// does not turn with the hero.
				effectRotation = heroControl.Hero.trans.rotation;
			}
		}
	}

	// スキル終了時
	private void TurnOff()
	{
		if (field != null)
		{
			field.gameObject.SetActive(false);

			// エフェクト
			if (effect != null)
			{
				effect.PlayOut();
			}
		}
	}

	// フィールド作成
	private AcBattleSkillWitheringAuraField CreateField(float range, float attackDefenceDownRatio, float speedDownRatio, float debuffDuration)
	{
		// フィールド
		GameObject	obj = new GameObject("WitheringAuraField");
		obj.layer = LayerMask.NameToLayer("BulletObj");
		AcBattle3dRoot.Regist(obj);
		AcBattleSkillWitheringAuraField	script = obj.AddComponent<AcBattleSkillWitheringAuraField>();
		script.Initialize(heroControl, duration, attackDefenceDownRatio, speedDownRatio, debuffDuration);

		// コライダー
		CapsuleCollider collider = obj.AddComponent<CapsuleCollider>();
		// Capsule height includes the rounded ends. With a hero height of 2 and a range of 3, the
		// height is 8 and the centre is at y 1, so the capsule spans y -3 to 5 around the field
		// origin, which LateUpdate keeps at the hero.
		collider.radius = range;
		collider.isTrigger = true;
		collider.height = heroControl.Hero.Height + (range * 2f);
		collider.center = new Vector3(0f, heroControl.Hero.Height * 0.5f, 0f);

		return script;
	}

	private void Update()
	{
		if (lifeTime > 0f)
		{
			lifeTime -= AcGameTimer.Obj.deltaTime;

			// lifeTime <= 0 仕様でゲーム終了時にスキルが止まらない対策
			if (lifeTime <= 0f || !AcBattleUtility.IsBattleRunning() || heroControl.Hero.Hp <= 0 || heroControl.Hero.IsDeading())
			{
				lifeTime = 0f;

				// 色のリセット
				if (heroColorChange != null)
				{
					heroColorChange.SetColor(Color.white, 0.3f);
				}

				// 処理終了
				TurnOff();
			}

			// se
			if (lifeTime <= endSePlayTimeDelta && !isEndSePlayed)
			{
				AcAudioManager.PlaySe3D("se_ex00_skill_original00_end", heroControl.Hero.trans.position);
				isEndSePlayed = true;
			}
		}
	}

	private void LateUpdate()
	{
		if (field != null)
		{
			// LateUpdate runs after every Update, so the trigger follows the hero's final position
			// each frame.
			field.transform.position = heroControl.Hero.trans.position;
		}

		if (effectTransform != null)
		{
			effectTransform.rotation = effectRotation;
		}
	}

	private void OnDestroy()
	{
		if (field != null)
		{
			Destroy(field.gameObject);
		}
	}
}
