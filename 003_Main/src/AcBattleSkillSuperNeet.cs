/*
 * Tracks a per-hero level that rises each time the skill is used. Each rise applies a personal
 * buff or debuff built from the skill parameters and stores it, so it can be reapplied once the
 * hero's IsDeading state ends. The level picks which bone in m_levelSwitchBoneList stays at full
 * scale, with the others zeroed, and which entry of m_effectList tweens in while the previous one
 * tweens out. Init must run first, either called from code or by the Start coroutine fallback.
 * Update then calls UpdateLevel, which acts only when the level differs from the last one applied.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ス-パ-ニ-ト.
/// </summary>
public class	AcBattleSkillSuperNeet
:	MonoBehaviour
{
	/// エフェクトの参照情報.
	class	AcEffectInfo
	{
		public	GameObject				GoEffect;
		public	BuffDebuffEffectHideType	hideType;
		public	AcTweenScale				TwScale;
		public	Renderer[]				Renderers;
		public	ParticleSystem[]	ParticleSystemList;
		/// <summary>
		/// Mirrors the direction last passed to _playTweenScale: true when shown or showing, false
		/// when hidden or hiding.
		/// </summary>
		public	bool					IsEnable;

		/// <summary>
		/// パーティクルエミッションの有効設定.
		/// </summary>
		/// <param name="aIsEnable">Is enable.</param>
		public	void	SetIsParticleEmitterEnable( bool aIsEnable )
		{
			if( LcUtility.IsNullOrEmptyArray( this.ParticleSystemList ) )
			{
				return;
			}

			for( int i = 0;
				 i < this.ParticleSystemList.Length;
				 ++i )
			{
				// The emission module is a handle onto the particle system, so setting enabled on
				// this local copy still changes the system.
				var	aEmission	= this.ParticleSystemList[ i ].emission;
				aEmission.enabled	= aIsEnable;
			}
		}

		/// <summary>
		/// エフェクトの判定.
		/// </summary>
		public	bool	IsDisableComplete()
		{
			// True only once the effect has been asked to hide and its scale tween has finished.
			return	( !this.IsEnable && this.TwScale.IsComplete );
		}
	}

	/// 適用レベル.
	[SerializeField]
	private	AcBattleBuffDebuffEffectSetting[]	m_effLevels;

	/// ニートレベルの扱う骨.
	[SerializeField]
	private	string[]	m_levelSwitchBoneNameList	= new string[]{
		"hair1",
		"hair2",
		"hair2"
	};

	/// 前フレームのニートレベル.
	private	int			m_preNeetLevel			= -1;

	/// ニートレベル.
	private	int			m_neetLevel;

	/// 使用したスキルの回数.
	private	int			m_skillCount;

	/// エフェクト配列.
	private	List<AcEffectInfo>	m_effectList	= new List<AcEffectInfo>();

	/// ニートレベルの扱う骨配列.
	private	Transform[]			m_levelSwitchBoneList;

	/// <summary>
	/// Set every frame the hero is dying. The first Update after that clears it and re-adds every
	/// stored buff or debuff.
	/// </summary>
	private	bool				m_isNeedRebuff;
	/// <summary>
	/// Holds every buff or debuff created by AddNeetLevel and AddNeetLevelFromSync; Init does not
	/// clear it.
	/// </summary>
	private	List<AcBattleObjectBuffDebuff>  m_buffDebuffWorkList = new List<AcBattleObjectBuffDebuff>();

	/// カード.
	private	AcBattleHero		m_hero;

// Public.

	/// <summary>
	/// 初期化.
	/// これが呼ばれないと使用できない.
	/// </summary>
	/// <param name="aHero">A hero.</param>
	/// <param name="aAnim">A animition.</param>
	public void	Init(
					AcBattleHero aHero,
					AcBattleHeroAnimation aAnim )
	{
		this.m_hero	= aHero;

		// ニートレベルの扱う骨一覧の取得.
		{
			// One Transform is looked up per configured name. A name that is not found leaves
			// null, which UpdateLevel skips.
			int	i_cnt	= this.m_levelSwitchBoneNameList.Length;
			this.m_levelSwitchBoneList	= new Transform[ i_cnt ];

			for( int i = 0; i < i_cnt; ++i )
			{
				this.m_levelSwitchBoneList[ i ]	= aAnim.FindTransform(
														this.m_levelSwitchBoneNameList[ i ] );
			}
		}

		// 以前確保したエフェクトをリリースする.
		for( int t = 0; t < this.m_effectList.Count; ++t )
		{
			// Init may run more than once, so effect objects from a previous call are destroyed.
			// The null placeholder at index 0 is skipped.
			if( this.m_effectList[ t ] != null )
			{
				UnityEngine.Object.Destroy( this.m_effectList[ t ].GoEffect );
			}
		}
		this.m_effectList.Clear();

		// private class AcEffectInfo で管理する残核エフェクト開始番号が 1 始まりなので、
		// 0 を詰めるためのデータを配列先頭に代入する
		this.m_effectList.Add( null );

		// effectLevelで定義されたエフェクト配列の取得.
		for( int i = 0, i_range = this.m_effLevels.Length; i < i_range; ++i )
		{
			AcEffectInfo	i_effect	= new AcEffectInfo();
			var	effectSetting	= this.m_effLevels[ i ];

			// A failed creation is skipped without adding an entry, which shifts later levels
			// down. For example, if the effect for m_effLevels[1] fails, the one from
			// m_effLevels[2] becomes list index 2 instead of 3.
			GameObject	i_goEffect	= _createEffect( effectSetting );
			if( i_goEffect == null )
			{
				continue;
			}

			// The effect is tinted for the hero's group.
			AcBattleUtility.AdaptTeamColor( i_goEffect, (EGroupId)this.m_hero.GroupId );

			i_effect.hideType = effectSetting.hideType;

			// エフェクトについた拡縮Tweenを使えってるっぽ.
			// 取得.
			i_effect.TwScale	= i_goEffect.GetComponentInChildren<AcTweenScale>( true );

			// なければ追加しとくとく.
			if( i_effect.TwScale == null )
			{
				// With no existing tween, one is added that scales the whole effect from 0 to 1
				// over 0.5 seconds.
				i_effect.TwScale = i_goEffect.AddComponent<AcTweenScale>();

				// 拡縮対象の設定.
				i_effect.TwScale.Target	= i_goEffect.transform;

				// 初期サイズ情報が必要なので、ここでちょいチート.
				i_effect.TwScale.From	= Vector3.zero;
				i_effect.TwScale.To		= Vector3.one;

				i_effect.TwScale.Duration	= 0.5f;
			}
			else
			{
				// ルートの拡縮は 1.0 にし、Tween 対象の拡縮をゼロにしておく.
				i_goEffect.transform.localScale	= Vector3.one;
				i_effect.TwScale.gameObject.transform.localScale	= Vector3.zero;
			}

			// エフェクトの隠蔽タイプ設定.
			if( i_effect.hideType == BuffDebuffEffectHideType.RendererOff )
			{
				i_effect.Renderers		= i_goEffect.GetComponentsInChildren<Renderer>();
			}

			// 念のため、初期状態はゼロサイズで設定しておく.
			i_effect.TwScale.IsComplete		= true;
			i_effect.TwScale.IsForward		= false;

			i_goEffect.SetActive( false );
			i_effect.GoEffect				= i_goEffect;
            // Inactive children are included, since the object was just deactivated.
            i_effect.ParticleSystemList     = i_goEffect.GetComponentsInChildren<ParticleSystem>( true );
			i_effect.IsEnable				= false;

			this.m_effectList.Add( i_effect );
		}

		// 各値の初期化 
		this.m_neetLevel		= 0;
		this.m_skillCount		= 0;
		// A previous level of -1 never equals the new level, so the UpdateLevel below always runs.
		// It shows bone 0 and no effect, because list index 0 is null.
		this.m_preNeetLevel		= -1;
		this.UpdateLevel();
	}

	/// <summary>
	/// スーパーニートスキルを使用したときに加算する.
	/// </summary>
	public void	AddNeetLevel(
					AcSkillParamGrowth aSkillParamGrowth,
					AcSkillParamGrowth.Parameter aSkillParam )
	{
		this.m_skillCount++;
		// This trace starts from level 0 and count 0. The count becomes 1, level 0 is less than 1,
		// so the level becomes 1 and a buff is added. The two values then match, so the block
		// below is skipped.
		if ( this.m_neetLevel < this.m_skillCount )
		{
			this.m_neetLevel++;
			// ofline での 15300012 のデバフ付与.
			AcBattleObjectBuffDebuff bodb = AcBattleUtility.CreateBattleObjectBuffDebuffFromSkill(
				0,
				aSkillParamGrowth,
				ref aSkillParam,
				this.m_hero.Id,
				EBuffDebuffArea.Personal,
				aSkillParamGrowth.SkillParamLink.area_shape,
				null,
				aSkillParamGrowth.SkillParamLink.category
				);
			if ( bodb != null )
			{
				m_hero.AddBuffDebuff( bodb );
				this.m_buffDebuffWorkList.Add( bodb );
			}
		}
		// The two values differ only after sync calls raised the level ahead of the count. For
		// example, with level 2 and count 0, the count becomes 1 and no buff is added. Because 1
		// differs from 2, the count is set to 2, the parameter is set to 2, and the level-2 effect
		// is shown.
		if ( this.m_skillCount != this.m_neetLevel )
		{
			this.m_skillCount = this.m_neetLevel;
			// スキルカウントからニートレベル(デバフレベル)を更新.
			this.m_hero.SetSpecialSkillIntParam( this.m_neetLevel );
			this.ShowEffect();
		}
	}

	/// <summary>
	/// スーパーニートスキルを使用したときに加算する(同期で使用)
	/// </summary>
	public void AddNeetLevelFromSync(
					AcSkillParamGrowth aSkillParamGrowth,
					AcSkillParamGrowth.Parameter aSkillParam )
	{
		// Only the level rises here, not the count. On the next Update, UpdateLevel sees the count
		// below the level and passes level minus 1 to SetSpecialSkillIntParam.
		this.m_neetLevel++;

		AcBattleObjectBuffDebuff bodb = AcBattleUtility.CreateBattleObjectBuffDebuffFromSkill(
			0,
			aSkillParamGrowth,
			ref aSkillParam,
			this.m_hero.Id,
			EBuffDebuffArea.Personal,
			aSkillParamGrowth.SkillParamLink.area_shape,
			null,
			aSkillParamGrowth.SkillParamLink.category
			);
		if ( bodb != null )
		{
			m_hero.AddBuffDebuff( bodb );
			this.m_buffDebuffWorkList.Add( bodb );
		}
	}

	/// <summary>
	/// ニートレベルの取得.
	/// </summary>
	public int	GetNeetLevel()
	{
		return this.m_neetLevel;
	}

	/// <summary>
	/// ニート回数の取得.
	/// </summary>
	public int	GetSkillCount()
	{
		return this.m_skillCount;
	}

	/// <summary>
	/// レベル表示演出を隠す.
	/// </summary>
	public void HideEffect()
	{
		for ( int i = 0; i < this.m_effectList.Count; ++i )
		{
			AcEffectInfo	i_effect = this.m_effectList[ i ];
			if( i_effect == null )
			{
				continue;
			}

			// Every effect tweens out and deactivates its own GameObject when the tween's callback
			// fires.
			this._playTweenScale(
                i_effect,
				false,
				delegate( Transform aTf )
				{
					LcUtility.SetIsGameObjectActive( aTf.gameObject, false );
				} );
		}
	}

	/// <summary>
	/// レベル表示演出を表示する.
	/// </summary>
	public void	ShowEffect()
	{
		// Level 0 maps to the null placeholder, so nothing is shown. Levels past the last effect
		// reuse the last one.
		var	i_efNum	= Mathf.Clamp( this.m_neetLevel, 0, ( this.m_effectList.Count - 1 ) );
		AcEffectInfo	i_effect = this.m_effectList[ i_efNum ];
		if ( i_effect != null )
		{
			this._playTweenScale( i_effect, true, null );
		}
	}

// MonoBehaviour's methods.

	private System.Collections.IEnumerator	Start()
	{
		// コードでInitが実施されていない場合には、コンポーネント内で自動取得する.
		if( this.m_hero != null )
		{
			// Init has already been called from code, so the automatic setup is skipped.
			yield break;
		}

		AcBattleHero	hero	= base.gameObject.GetComponent<AcBattleHero>();
		while(
				!hero.IsReady() )
		{
			yield return null;
		}

		// Init waits until the hero reports ready and the "nt00" effect reports loaded, because
		// creating the effects needs both.
		while(
				!Singleton<AcBattleFactory>.Instance.IsLoadEffect( "nt00" ) )
		{
			yield return null;
		}

		this.Init( hero, hero.HeroAnimation );
	}

	private void	Update()
	{
		if( this.m_hero == null )
		{
			return;
		}
		if( this.m_hero.IsDeading() )
		{
			this.m_isNeedRebuff = true;
        }
        else if( this.m_isNeedRebuff )
        {
            this.m_isNeedRebuff = false;
            for(int i = 0; i < this.m_buffDebuffWorkList.Count; i++)
            {
                m_hero.AddBuffDebuff( this.m_buffDebuffWorkList[i] );
            }
        }
		// ニートレベル情報を更新する.
		this.UpdateLevel();
	}

// Protected.

	// ニートレベルの更新.
	private void	UpdateLevel()
	{
		// レベルが変わって入れば必要なときにいろいろ更新する.
		if( this.m_neetLevel == this.m_preNeetLevel )
		{
			return;
		}

		// Only a sync-raised level leaves the count behind. For example, level 1 with count 0
		// passes 0.
		if ( this.m_skillCount < this.m_neetLevel )
		{
			// スキルカウントからニートレベル(デバフレベル)を更新.
			this.m_hero.SetSpecialSkillIntParam( this.m_neetLevel - 1 );
		}
		else
		{
			// スキルカウントからニートレベル(デバフレベル)を更新.
			this.m_hero.SetSpecialSkillIntParam( this.m_neetLevel );
		}

		// 頭部のSwitch倍率情報の更新.
		{
			int	i_cnt	= m_levelSwitchBoneList.Length;

			int	i;
			for( i = 0; i < i_cnt; ++i )
			{
				if ( this.m_levelSwitchBoneList[ i ] != null )
				{
					// Every bone is zeroed first, so only the bone for the current level ends up
					// visible.
					this.m_levelSwitchBoneList[ i ].localScale = Vector3.zero;
				}
			}

			// With the three default names, level 0 selects "hair1", level 1 selects "hair2", and
			// level 5 clamps to index 2, which is also "hair2".
			i	= Mathf.Clamp( this.m_neetLevel, 0, ( i_cnt - 1 ) );
			if ( m_levelSwitchBoneList[ i ] != null )
			{
				this.m_levelSwitchBoneList[ i ].localScale = Vector3.one;
			}
		}

		// 扱うエフェクトのサイズ、表示倍率を指示する.
		{
			// A previous level of -1 clamps to index 0, the null placeholder, so on the first run
			// nothing is hidden.
			int	i_preEfNum	= Mathf.Clamp( this.m_preNeetLevel, 0, ( this.m_effectList.Count - 1 ) );
			int	i_efNum		= Mathf.Clamp( this.m_neetLevel, 0, ( this.m_effectList.Count - 1 ) );

			AcEffectInfo	i_preEffect	= this.m_effectList[ i_preEfNum ];
			AcEffectInfo	i_effect	= this.m_effectList[ i_efNum ];

			// エフェクトの再生と停止.
			if( i_effect != null )
			{
				this._playTweenScale( i_effect, true, null );
			}

			// 一個前のレベルのエフェクトを非表示にする.
			if( i_preEffect != null && i_preEfNum != i_efNum )
			{
				this._playTweenScale(
					i_preEffect,
					false,
					delegate( Transform aTf )
					{
						LcUtility.SetIsGameObjectActive( aTf.gameObject, false );
					} );
			}
		}

		// 現レベルの反映.
		this.m_preNeetLevel	= this.m_neetLevel;
	}

	/// <summary>
	/// エフェクトの生成.
	/// </summary>
	/// <returns>The effect.</returns>
    /// <param name="aEffectSetting">A effect setting.</param>
	private GameObject	_createEffect( AcBattleBuffDebuffEffectSetting aEffectSetting )
	{
		// The attach point is the configured bone if one is set, otherwise the named transform,
		// otherwise the hero root.
		var	i_part	= this.m_hero.trans;
		if( aEffectSetting.IsAttachBone )
		{
			i_part	= this.m_hero.HeroAnimation.AnimatorLink.GetBoneTransform( aEffectSetting.AttachBone );
        }
        else if ( aEffectSetting.IsAttachTransform )
        {
            i_part = this.m_hero.HeroAnimation.FindTransform( aEffectSetting.TransformName );
        }

		// 独立設定がなされていれば、ボーン名での紐付き先を取得しておく.
		Transform	i_target	= null;
		if( aEffectSetting.isFollowBone )
		{
			i_target	= this.m_hero.HeroAnimation.AnimatorLink.GetBoneTransform( aEffectSetting.followBone );
		}

		// The effect is created at zero scale under i_part; the scale tween later brings it to
		// size.
		var		goEffect	= Singleton<AcBattleFactory>.Instance.CreateEffect(
            aEffectSetting.GetEffectNameOrVariationEffectName( -1 ),
									Vector3.zero,
									Quaternion.identity,
									Vector3.zero,
									1f,
									i_part,
									true );

		// Following is added only when the follow bone was resolved.
		if( i_target != null )
		{
			var	i_cpos	= goEffect.AddComponent<AcAttachPosition>();
			i_cpos.AttachTransform	= i_part;
			var	i_fparam	= i_cpos.FollowParam;
			i_fparam.followTransform	= i_target;
			i_fparam.followInter		= aEffectSetting.followInter;
			i_fparam.flag				= aEffectSetting.followFlag;
			i_fparam.isIgnoreTimeScale	= aEffectSetting.isIgnoreFollowTimeScale;
        }

        return goEffect;
	}

	/// <summary>
	/// エフェクトの再生/停止.
	/// </summary>
	private void	_playTweenScale(
						AcEffectInfo	aEffectInfo,
						bool			aIsForward,
						System.Action<UnityEngine.Transform>	aCallback )
	{
		if( aEffectInfo == null )
		{
			return;
		}
		if( aEffectInfo.GoEffect == null )
		{
			return;
		}

		// A tween already finished in the requested direction is left alone.
		if( aEffectInfo.TwScale.IsComplete &&
			aEffectInfo.TwScale.IsForward == aIsForward )
		{
			return;
		}

		// A tween already running in the requested direction is not restarted.
		if( aEffectInfo.TwScale.IsPlay &&
			aEffectInfo.TwScale.IsForward == aIsForward )
		{
			return;
		}

		// ゲームオブジェクトを有効にする.
		LcUtility.SetIsGameObjectActive( aEffectInfo.GoEffect, true );
		// 表示エフェクトステートの切り替え.
		aEffectInfo.SetIsParticleEmitterEnable( aIsForward );

		// トゥイーンのスケール値の反映.
		aEffectInfo.TwScale.Play(
				aIsForward,
				aCallback,
				aEffectInfo.GoEffect.transform );

		// 隠蔽タイプがレンダラーオフならレンダラーを切り替える.
		if( aEffectInfo.hideType == BuffDebuffEffectHideType.RendererOff )
		{
			// Renderers is filled in Init only for RendererOff, which matches this check.
			for( int i = aEffectInfo.Renderers.Length,
					 t = 0;
				 t < i;
				 ++t )
			{
				aEffectInfo.Renderers[ t ].enabled = aIsForward;
			}
		}

		// This is recorded last, so IsDisableComplete reflects the newest request.
		aEffectInfo.IsEnable	= aIsForward;
	}
}
