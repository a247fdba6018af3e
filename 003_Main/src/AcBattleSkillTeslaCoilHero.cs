/*
 * Places tesla coils for the local hero, links the two newest into a timed field, and mirrors that
 * state to other clients. CreateNewCoil spawns a coil and records a TeslaCoilInfo. Once two or
 * more coils exist, it calls ActivateCoil either at once or after the coil's ActivationDelay has
 * counted down in Update. ActivateCoil raises both coil tops, and when the end top finishes rising
 * it builds the effects and a trigger field; when the field plays out, the coils are turned off
 * and the records dropped. PrepareSync packs the info lists into SyncHeroInfo, and ApplySync
 * rebuilds on receivers any coils and fields whose ids are new. Update retires the oldest coil
 * once no field needs it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UniRx;
using battle;
using structure;

public class AcBattleSkillTeslaCoilHero : MonoBehaviour, ISynchronizableHeroComponent
{
	/// <summary>
	/// Counts every tracked coil, including ones whose field has ended but that Update has not yet
	/// removed.
	/// </summary>
	public int CoilCount
	{
		get
		{
			return teslaCoils.Count;
		}
	}

	public int Id
	{
		get
		{
			return 10110;
		}
	}
	
	/// <summary>
	/// Physics layer index given to each field object in CreateField; looked up once in Awake.
	/// </summary>
	private int LAYER_ID_BULLET_OBJ;
	/// <summary>
	/// Mask of the Default layer, used when looking for a ground spawn position for a new coil.
	/// </summary>
	private int defaultLayerMask;
	private AcBattleHeroControl heroControl;
	private List<AcBattleSkillTeslaCoil> teslaCoils = new List<AcBattleSkillTeslaCoil>();
	private List<AcBattleSkillTeslaCoilField> fields = new List<AcBattleSkillTeslaCoilField>();
	/// <summary>
	/// Sync records for the coils in teslaCoils. Entries are added whenever a coil is created,
	/// removed by id when Update drops a coil, and sent as they are by PrepareSync.
	/// </summary>
	private List<TeslaCoilInfo> coilInfoList = new List<TeslaCoilInfo>();
	/// <summary>
	/// Records of fields that have been activated and not yet played out. Each entry is added
	/// before its field object exists and removed when that field's out effect ends.
	/// </summary>
	private List<TeslaCoilFieldInfo> fieldInfoList = new List<TeslaCoilFieldInfo>();
	private float activationDuration;
	private float damageInterval;
	private float width;
	private float pushPower;
	private float warpMargin;
	private ATK_ATTR attribute = ATK_ATTR.SPECIAL;
	/// <summary>
	/// Next ids to hand out, starting at 1. After each local activation or synced coil, they are
	/// set to one past the id just used.
	/// </summary>
	private int fieldIdCandidate = 1;
	private int coilIdCandidate = 1;
	private AcBattleSkillTeslaCoilField currentField;
	/// <summary>
	/// Last status handled by ApplySync. IsNewCoilInfo and IsNewFieldInfo compare incoming ids
	/// against it, so each id is acted on only once; while it is null, every id counts as new.
	/// </summary>
	private TeslaCoilSkillStatus previousSkillStatus;
	/// <summary>
	/// A pending activation and its remaining delay in seconds, counted down in Update.
	/// </summary>
	private bool isActivationReserved;
	private float activationDelay;

	private void Awake()
	{
		// Must be on the same GameObject: the methods below use heroControl without null checks.
		heroControl = GetComponent<AcBattleHeroControl>();
		defaultLayerMask = LayerMask.GetMask( new string[] { "Default" } );
		LAYER_ID_BULLET_OBJ = LayerMask.NameToLayer( "BulletObj" );
	}

	// パラメータ設定
	public void SetParameters( float activationDuration, float damageInterval, float pushPower, float width, float warpMargin )
	{
		// Expected before any activation. The duration becomes each field's life and each effect's
		// out-timer time, and the other values are handed to each field in CreateField.
		this.activationDuration = activationDuration;
		this.damageInterval = damageInterval;
		this.width = width;
		this.pushPower = pushPower;
		this.warpMargin = warpMargin;
	}


	// コイルを新規に設置する場合
	public void CreateNewCoil( ATK_ATTR attribute )
	{
		// Only the local player's copy places coils; the other copies receive them through
		// ApplySync.
		if ( !heroControl.IsLocalPlayer )
		{
			return;
		}

		this.attribute = attribute;
		// A still-pending activation is run before the new coil is added. It therefore links the
		// pair that was newest when it was reserved, not the new coil.
		if ( isActivationReserved )
		{
			this.ActivateCoil();
			this.isActivationReserved = false;
		}

		AcBattleFactory factory = Singleton<AcBattleFactory>.Instance;
		string prefabName = "fx_gb00_special_01";
		Vector3 position = Vector3.zero;
		float x = 0f;
		// Spawned at the origin with the hero's yaw; the real position is set once the coil
		// component is available.
		GameObject go = factory.CreateEffect( prefabName, position, Quaternion.Euler( x, heroControl.Hero.trans.eulerAngles.y, 0 ), Vector3.one, 1f, null, false, true );
		this.SetTeamColorToEffect( go );
		AcBattleSkillTeslaCoil currentCoil = go.GetComponent<AcBattleSkillTeslaCoil>();
		currentCoil.TransformCache.position = TransformExtension.GetObjectSpawnPositionForHero( heroControl.Hero.trans, currentCoil.SetupOffset, heroControl.Hero.Height * 0.5f, 0f, defaultLayerMask );
		// Post-increment: the first coil gets id 1 and the candidate becomes 2.
		currentCoil.Id = coilIdCandidate++;
		teslaCoils.Add( currentCoil );

		TeslaCoilInfo coilInfo = new TeslaCoilInfo();
		coilInfo.id = currentCoil.Id;
		coilInfo.position = AcProtoHelper.ToProto( currentCoil.TransformCache.position );
		coilInfo.rotationY = currentCoil.TransformCache.eulerAngles.y;
		coilInfoList.Add( coilInfo );

		// Reports the current coil count to the hero as its special-skill int parameter.
		heroControl.Hero.SetSpecialSkillIntParam( teslaCoils.Count );

		// The new coil links with the one before it. Example: after coils 1 and 2 a field joins
		// 1–2; after coil 3 a field joins 2–3.
		if ( teslaCoils.Count >= 2 )
		{
			if ( currentCoil.ActivationDelay <= 0f )
			{
				// 建てた時にコイルが2つ以上あったら発動させる
				ActivateCoil();
			}
			else
			{
				// 待機させる
				this.isActivationReserved = true;
				// Only one delay is held, so a later reservation overwrites an earlier one.
				this.activationDelay = currentCoil.ActivationDelay;
			}
		}
	}


	// 既存の一つ前のコイルとこのコイルを起動させる場合
	private void ActivateCoil()
	{
		if ( !heroControl.IsLocalPlayer )
		{
			return;
		}

		// Links the second-to-last coil with the last, using the attribute from the latest
		// CreateNewCoil.
		if ( teslaCoils.Count >= 2 )
		{
			AcBattleSkillTeslaCoil startCoil = teslaCoils[teslaCoils.Count - 2];
			AcBattleSkillTeslaCoil endCoil = teslaCoils[teslaCoils.Count - 1];
			this.ActivateCoil( fieldIdCandidate, startCoil, endCoil, activationDuration, ( int )attribute );
		}
	}

	// このメソッドが実際に動かすメソッド
	private void ActivateCoil( int fieldId, AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration, int attribute )
	{
		// Shared by local activation and ApplySync. In the ApplySync case, the id, duration and
		// attribute come from the synced record.
		TeslaCoilFieldInfo fieldInfo = new TeslaCoilFieldInfo();
		fieldInfo.id = fieldId;
		fieldInfo.startCoilId = startCoil.Id;
		fieldInfo.endCoilId = endCoil.Id;
		fieldInfo.attribute = attribute;
		fieldInfo.life = duration;
		// Recorded before the field object exists, so PrepareSync can send it while the tops are
		// still rising; its life stays at the full duration until a matching field exists.
		fieldInfoList.Add( fieldInfo );

		// 立ち上がった時にエフェクトと地面が発生する
		Vector3 startPos = startCoil.transform.position;
		Vector3 endPos = endCoil.transform.position;
		// Both tops go to one level: the higher coil base plus the start coil's ActivationHeight.
		// Example: bases at y 0 and 2 with ActivationHeight 5 put both tops at 7.
		float height = Mathf.Max( startPos.y, endPos.y ) + startCoil.ActivationHeight;

		// コイル頂上のInEffect終了時にエフェクトを生成する
		endCoil.TopObject.OnTurnOnEnd.First().Subscribe( _ =>
		{
			CreateEffects( startCoil, endCoil, duration );

			AcBattleFxInOutEffect inOutEffect;
			AcBattleSkillTeslaCoilField coilField = this.CreateField( fieldId, startCoil, endCoil, duration, out inOutEffect );
			this.fields.Add( coilField );

			// FieldのOutEffect終了時に落とす
			inOutEffect.OnOutEffectEnd.First().Subscribe( __ =>
			{
				startCoil.TurnOff();
				endCoil.TurnOff();
				this.fields.Remove( coilField );
				fieldInfoList.Remove( fieldInfo );
			} );
		} );

		// 頂上の稼働開始
		startCoil.TurnOn( new Vector3( startPos.x, height, startPos.z ) );
		endCoil.TurnOn( new Vector3( endPos.x, height, endPos.z ) );

		// Next local field id is one past this one, whether the id came from the counter or from
		// sync.
		this.fieldIdCandidate = fieldId + 1;
	}

	private void CreateEffects( AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration )
	{
		// 線のエフェクト
		this.CreateLineEffect( startCoil, endCoil, duration );

		// 面のエフェクト
		this.CreatePlaneEffect( startCoil, endCoil, duration );

		// バリアの上部エフェクト
		this.CreateUpperEffect( startCoil, endCoil, duration, endCoil.TopEffectHeight );

		// 稲光エフェクト
		this.CreateLightingEffects( startCoil, endCoil, duration );
	}

	private void CreateLineEffect( AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration )
	{
		Vector3 startPos = startCoil.transform.position;
		Vector3 endPos = endCoil.transform.position;
		// Flattened to XZ, so the effect's length and direction ignore any height difference
		// between the coils.
		Vector3 diff = new Vector3( endPos.x, 0f, endPos.z ) - new Vector3( startPos.x, 0f, startPos.z );
		float height = Mathf.Max( startPos.y, endPos.y ) + startCoil.ActivationHeight;

		// エフェクト位置決定
		Vector3 position = ( startPos + endPos ) * 0.5f;
		position.y = height;

		// 角度
		Vector3 direction = diff.normalized;
		// The effect is laid out along local X, so X is turned onto the horizontal coil-to-coil
		// direction.
		Quaternion rotation = Quaternion.FromToRotation( Vector3.right, direction );

		// 内部のスケール
		Vector3 scale = new Vector3( diff.magnitude, 1f, 1f );

		// エフェクトを生成する
		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( "fx_gb00_special_02", position, rotation, scale, 1f, null, false, true );
		SetTeamColorToEffect( go );
		AcBattleFxInOutEffect inOutEffect = go.GetComponent<AcBattleFxInOutEffect>();
		// The out timer matches the field duration, so the effect leaves together with the field.
		inOutEffect.OutTimer.IsEnabled = true;
		inOutEffect.OutTimer.Time = duration;
		inOutEffect.PlayIn( true );
	}

	private void CreatePlaneEffect( AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration )
	{
		Vector3 startPos = startCoil.transform.position;
		Vector3 endPos = endCoil.transform.position;
		Vector3 diff = new Vector3( endPos.x, 0f, endPos.z ) - new Vector3( startPos.x, 0f, startPos.z );
		float height = Mathf.Max( startPos.y, endPos.y ) + startCoil.ActivationHeight;

		// エフェクト位置決定
		Vector3 position = ( startPos + endPos ) * 0.5f;
		position.y = height;

		// 角度
		Vector3 direction = diff.normalized;
		Quaternion rotation = Quaternion.FromToRotation( Vector3.right, direction );

		// 内部のスケール
		Vector3 scale = new Vector3( diff.magnitude, height, 1f );

		// エフェクトを生成する
		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( "fx_gb00_special_03", position, rotation, scale, 1f, null, false, true );
		SetTeamColorToEffect( go );
		AcBattleFxInOutEffect inOutEffect = go.GetComponent<AcBattleFxInOutEffect>();
		inOutEffect.OutTimer.IsEnabled = true;
		inOutEffect.OutTimer.Time = duration;

		// 持続時間がInEffectより短ければPlayInを呼ばない
		if ( duration >= inOutEffect.InEffect.Duration )
		{
			inOutEffect.PlayIn( true );
		}
	}

	/// <summary>
	/// The height argument becomes the Y scale; the effect still sits at coil-top height.
	/// </summary>
	private void CreateUpperEffect( AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration, float height )
	{
		Vector3 startPos = startCoil.transform.position;
		Vector3 endPos = endCoil.transform.position;
		Vector3 diff = new Vector3( endPos.x, 0f, endPos.z ) - new Vector3( startPos.x, 0f, startPos.z );
		float coilHeight = Mathf.Max( startPos.y, endPos.y ) + startCoil.ActivationHeight;

		// エフェクト位置決定
		Vector3 position = ( startPos + endPos ) * 0.5f;
		position.y = coilHeight;

		// 角度
		Vector3 direction = diff.normalized;
		Quaternion rotation = Quaternion.FromToRotation( Vector3.right, direction );

		// 内部のスケール
		Vector3 scale = new Vector3( diff.magnitude, height, 1f );

		// エフェクトを生成する
		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( "fx_gb00_special_04", position, rotation, scale, 1f, null, false, true );
		SetTeamColorToEffect( go );
		AcBattleFxInOutEffect inOutEffect = go.GetComponent<AcBattleFxInOutEffect>();
		inOutEffect.OutTimer.IsEnabled = true;
		inOutEffect.OutTimer.Time = duration;
		inOutEffect.PlayIn( true );
	}

	// 稲光エフェクト
	private void CreateLightingEffects( AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration )
	{
		// 二つのコイルから上方向へのエフェクト
		this.CreateVerticalLightningEffect( startCoil, duration );
		this.CreateVerticalLightningEffect( endCoil, duration );

		// 二つのコイルから横方向へのエフェクト
		this.CreateHorizontalLightningEffect( startCoil, endCoil, duration );
		this.CreateHorizontalLightningEffect( endCoil, startCoil, duration );
	}

	// 縦方向の稲光エフェクト（既に有効なら再生時間をリセットして再生し直す）
	private void CreateVerticalLightningEffect( AcBattleSkillTeslaCoil targetCoil, float duration )
	{
		// A coil shared by two consecutive fields keeps one vertical effect: while it is still
		// active, its timer restarts with the new duration instead of a second one being spawned.
		if ( targetCoil.VerticalLightningEffect != null && targetCoil.VerticalLightningEffect.gameObject.activeSelf )
		{
			targetCoil.VerticalLightningEffect.OutTimer.Reset();
			targetCoil.VerticalLightningEffect.OutTimer.Time = duration;
			targetCoil.VerticalLightningEffect.PlayIn( false );
			return;
		}

		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( "fx_gb00_special_07", targetCoil.TransformCache.position, targetCoil.TransformCache.rotation, Vector3.one, 1f, null, true, false );
		SetTeamColorToEffect( go );
		AcBattleFxInOutEffect inOutEffect = go.GetComponent<AcBattleFxInOutEffect>();
		if ( inOutEffect != null )
		{
			inOutEffect.OutTimer.Time = duration;
			inOutEffect.OutTimer.IsEnabled = true;
			// Kept on the coil so that the reuse check above can find it.
			targetCoil.VerticalLightningEffect = inOutEffect;
		}
	}

	// 横方向の稲光エフェクト
	private void CreateHorizontalLightningEffect( AcBattleSkillTeslaCoil fromCoil, AcBattleSkillTeslaCoil toCoil, float duration )
	{
		// The length includes any height difference, while the direction below is flattened.
		Vector3 fromCoilToTarget = toCoil.TransformCache.position - fromCoil.TransformCache.position;
		float length = fromCoilToTarget.magnitude;
		Vector3 normalizedFromCoilToTarget = fromCoilToTarget;
		normalizedFromCoilToTarget.y = 0f;
		normalizedFromCoilToTarget.Normalize();
		// This effect is laid out along local Z.
		Quaternion cross = Quaternion.FromToRotation( Vector3.forward, normalizedFromCoilToTarget );

		Vector3 scale = Vector3.one;
		// With a positive threshold, shorter links shrink in Z proportionally. Example: threshold
		// 20 and length 10 give z 0.5, and lengths at or above 20 keep 1. A threshold of zero or
		// less leaves the scale at 1.
		if ( fromCoil.LightningEffectHorizontalThreahold > 0f )
		{
			scale.z = length < fromCoil.LightningEffectHorizontalThreahold ? ( length / fromCoil.LightningEffectHorizontalThreahold ) : 1f;
		}

		GameObject go = Singleton<AcBattleFactory>.Instance.CreateEffect( "fx_gb00_special_08", fromCoil.TopObject.transform.position, cross, scale, 1f, null, false, false );
		SetTeamColorToEffect( go );
		AcBattleFxInOutEffect inOutEffect = go.GetComponent<AcBattleFxInOutEffect>();
		if ( inOutEffect != null )
		{
			inOutEffect.OutTimer.Time = duration;
			inOutEffect.OutTimer.IsEnabled = true;
		}
	}

	// 地面を作る
	private AcBattleSkillTeslaCoilField CreateField( int id, AcBattleSkillTeslaCoil startCoil, AcBattleSkillTeslaCoil endCoil, float duration, out AcBattleFxInOutEffect inOutEffect )
	{
		// 大きさと位置
		Vector3 startPos = startCoil.transform.position;
		Vector3 endPos = endCoil.transform.position;
		Vector3 diff = new Vector3( endPos.x, 0f, endPos.z ) - new Vector3( startPos.x, 0f, startPos.z );
		// Fixed 150-unit height, centred at y 75. With the default unit BoxCollider, the box spans
		// width by 150 by the coil distance.
		float height = 150f;

		// フィールド位置
		Vector3 position = ( startPos + endPos ) * 0.5f;
		position.y = height * 0.5f;

		// 角度
		Vector3 direction = diff.normalized;
		// The field runs along local Z, unlike the effects, which run along X.
		Quaternion rotation = Quaternion.FromToRotation( Vector3.forward, direction );

		// 大きさ
		Vector3 scale = new Vector3( width, height, diff.magnitude );

		// 生成
		GameObject gameObject = new GameObject( "tesla_coil_field" );
		AcBattle3dRoot.Regist( gameObject, true );
		gameObject.layer = LAYER_ID_BULLET_OBJ;
		Transform trans = gameObject.transform;
		trans.position = position;
		trans.rotation = rotation;
		trans.localScale = scale;
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		// A trigger does not physically block anything, while the carving obstacle cuts the
		// NavMesh so that agents path around the field.
		collider.isTrigger = true;
		NavMeshObstacle obstacle = gameObject.AddComponent<NavMeshObstacle>();
		obstacle.shape = NavMeshObstacleShape.Box;
		obstacle.carving = true;

		// 制限時間が来たら終了する
		inOutEffect = gameObject.AddComponent<AcBattleFxInOutEffect>();
		inOutEffect.OutTimer = new AcBattleFxInOutEffect.FxOutTimer();
		inOutEffect.OutTimer.IsEnabled = true;
		inOutEffect.OutTimer.Time = duration;

		AcBattleSkillTeslaCoilField field = gameObject.AddComponent<AcBattleSkillTeslaCoilField>();
		// Uses the attribute field as it stands when the field is built, not the attribute
		// argument of ActivateCoil.
		field.SetParameters( heroControl, damageInterval, attribute, pushPower, width, warpMargin );
		// PrepareSync uses LifeTime with EffectDuration to work out the remaining life.
		field.LifeTime = duration;
		field.Id = id;

		return field;
	}

	private void Update()
	{
		// 三つ以上ある場合、最古のコイルが稼働していなければ消す
		if ( teslaCoils.Count >= 3 )
		{
			AcBattleSkillTeslaCoil coil = teslaCoils[0];
			if ( !coil.IsTurnOn )
			{
				coil.PlayOut();
				RemoveCoilInfoById( coil.Id );
				teslaCoils.Remove( coil );
			}
		}

		// 二つ以上有る場合で、最古のコイルが稼働終了していて次のコイルが使用済みなら情報の中から削除する
		if ( teslaCoils.Count >= 2 )
		{
			AcBattleSkillTeslaCoil coil1 = teslaCoils[0];
			AcBattleSkillTeslaCoil coil2 = teslaCoils[1];
			if ( coil1.IsUsed && !coil1.IsTurnOn && coil2.IsUsed )
			{
				coil1.PlayOut();
				RemoveCoilInfoById( coil1.Id );
				teslaCoils.Remove( coil1 );
			}
		}

		if ( this.isActivationReserved )
		{
			this.activationDelay -= AcGameTimer.Obj.deltaTime;
			if ( this.activationDelay <= 0f )
			{
				this.isActivationReserved = false;
				this.ActivateCoil();
			}
		}
	}

	// 状態同期
	public void PrepareSync( SyncHeroInfo syncHeroInfo )
	{
		// Coilの生成に関する情報とフィールドの生成に関する情報を取る
		// FieldについてはCoilと紐付いているので残存時間を取っておく
		TeslaCoilSkillStatus skillStatus = new TeslaCoilSkillStatus();
		for ( int i = 0; i < this.fieldInfoList.Count; i++ )
		{
			var fieldInfo = this.fieldInfoList[i];
			for ( int j = 0; j < this.fields.Count; j++ )
			{
				AcBattleSkillTeslaCoilField field = this.fields[j];
				if ( field.Id == fieldInfo.id )
				{
					fieldInfo.life = field.LifeTime - field.EffectDuration;
				}
			}
		}

		// 情報の設定
		skillStatus.fieldInfoList.AddRange( this.fieldInfoList );
		skillStatus.coilInfoList.AddRange( this.coilInfoList );
		syncHeroInfo.teslaCoilSkillStatus = skillStatus;
	}

	// 状態を反映させる
	public void ApplySync( SyncHeroInfo syncHeroInfo )
	{
		// A missing status leaves everything untouched, including previousSkillStatus.
		if ( syncHeroInfo.teslaCoilSkillStatus == null )
		{
			return;
		}

		TeslaCoilSkillStatus skillStatus = syncHeroInfo.teslaCoilSkillStatus;
		// Coils are handled first, so that the fields below can find both of their ends through
		// GetCoilById.
		for ( int i = 0; i < skillStatus.coilInfoList.Count; i++ )
		{
			TeslaCoilInfo coilInfo = skillStatus.coilInfoList[i];
			// 直前のスキル状況の情報に同一の物があるかどうかをチェックして無いなら生成する
			if ( IsNewCoilInfo( coilInfo.id ) )
			{
				bool isSame = false;
				for ( int j = this.teslaCoils.Count - 1; j >= 0; j-- )
				{
					AcBattleSkillTeslaCoil otherCoil = this.teslaCoils[j];
					if ( otherCoil.Id == coilInfo.id )
					{
						isSame = true;
						break;
					}
				}

				if ( !isSame )
				{
					this.CreateCoilByCoilInfo( coilInfo );
				}
			}
		}

		for ( int i = 0; i < skillStatus.fieldInfoList.Count; i++ )
		{
			TeslaCoilFieldInfo fieldInfo = skillStatus.fieldInfoList[i];
			// 直前のスキル状況の情報に同一の物があるかどうかをチェックして無いなら生成する
			if ( IsNewFieldInfo( fieldInfo.id ) )
			{
				bool hasSameField = false;
				for ( int j = this.fieldInfoList.Count - 1; j >= 0; j-- )
				{
					TeslaCoilFieldInfo otherFieldInfo = this.fieldInfoList[j];
					if ( otherFieldInfo.id == fieldInfo.id )
					{
						hasSameField = true;
						break;
					}
				}

				if ( !hasSameField )
				{
					AcBattleSkillTeslaCoil startCoil = this.GetCoilById( fieldInfo.startCoilId );
					AcBattleSkillTeslaCoil endCoil = this.GetCoilById( fieldInfo.endCoilId );
					// If either coil is missing, no field is made. Because previousSkillStatus is
					// replaced below, that id no longer counts as new on later calls.
					if ( startCoil != null && endCoil != null )
					{
						this.ActivateCoil( fieldInfo.id, startCoil, endCoil, fieldInfo.life, fieldInfo.attribute );
						// Set after ActivateCoil returns, but CreateField reads it only when the
						// top's in effect ends.
						this.attribute = ( ATK_ATTR )fieldInfo.attribute;
					}
				}
			}
		}

		this.previousSkillStatus = skillStatus;
	}

	// 直前にスキルの情報が無い場合は当てはまらない
	// ー＞新しく作る必要がある
	private bool IsNewCoilInfo( int id )
	{
		if ( this.previousSkillStatus == null )
		{
			return true;
		}

		for ( int i = 0; i < this.previousSkillStatus.coilInfoList.Count; i++ )
		{
			TeslaCoilInfo info = this.previousSkillStatus.coilInfoList[i];
			if ( info.id == id )
			{
				return false;
			}
		}
		return true;
	}

	private bool IsNewFieldInfo( int id )
	{
		if ( this.previousSkillStatus == null )
		{
			return true;
		}

		for ( int i = 0; i < this.previousSkillStatus.fieldInfoList.Count; i++ )
		{
			TeslaCoilFieldInfo info = this.previousSkillStatus.fieldInfoList[i];
			if ( info.id == id )
			{
				return false;
			}
		}
		return true;
	}

	private AcBattleSkillTeslaCoil CreateCoilByCoilInfo( TeslaCoilInfo coilInfo )
	{
		AcBattleFactory factory = Singleton<AcBattleFactory>.Instance;
		string prefabName = "fx_gb00_special_01";
		// Uses the synced position and yaw directly, without recomputing a ground position.
		GameObject go = factory.CreateEffect( prefabName, AcProtoHelper.ToUnityStructure( coilInfo.position ), Quaternion.Euler( 0, coilInfo.rotationY, 0 ), Vector3.one, 1f, null, false, true );
		this.SetTeamColorToEffect( go );
		AcBattleSkillTeslaCoil currentCoil = go.GetComponent<AcBattleSkillTeslaCoil>();
		currentCoil.Id = coilInfo.id;
		// Keeps the local counter after the synced id, so a later CreateNewCoil does not reuse it.
		this.coilIdCandidate = coilInfo.id + 1;
		teslaCoils.Add( currentCoil );
		this.coilInfoList.Add( coilInfo );

		heroControl.Hero.SetSpecialSkillIntParam( teslaCoils.Count );

		return currentCoil;
	}

	private AcBattleSkillTeslaCoil GetCoilById( int id )
	{
		for ( int i = 0; i < teslaCoils.Count; i++ )
		{
			AcBattleSkillTeslaCoil coil = teslaCoils[i];
			if ( coil.Id == id )
			{
				return coil;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes every entry with this id, scanning backwards so that RemoveAt never skips an
	/// element.
	/// </summary>
	private void RemoveCoilInfoById( int id )
	{
		for ( int i = coilInfoList.Count - 1; i >= 0; i-- )
		{
			var coil = coilInfoList[i];
			if ( coil.id == id )
			{
				coilInfoList.RemoveAt( i );
			}
		}
	}

	private void SetTeamColorToEffect( GameObject effectObject )
	{
		// Only Blue and Red recolour the effect; any other group keeps the prefab's colours.
		// ExecuteEvents calls the handlers on the given object only.
		if ( heroControl.Hero.GroupId == (int)EGroupId.Blue )
		{
			ExecuteEvents.Execute<ITeamColorEffectHandler>( effectObject, null,( target, args ) =>
			{
				target.SetTeamColor( EGroupId.Blue );
			} );
		}
		else if ( heroControl.Hero.GroupId == (int)EGroupId.Red )
		{
			ExecuteEvents.Execute<ITeamColorEffectHandler>( effectObject, null,( target, args ) =>
			{
				target.SetTeamColor( EGroupId.Red );
			} );
		}
	}
}
