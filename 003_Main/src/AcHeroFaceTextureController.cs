/*
 * Drives a hero's facial expressions by shifting the main texture offset of face materials to one
 * cell of a grid of faces. On awake, which happens only while playing or while the timeline window
 * is open, one AcTargetFaceInfo is built for each setting whose material is found on this object.
 * Each public call forwards to the entry at the given index. Every frame, each entry runs at most
 * one automatic behaviour: lip-sync steps, a timed damage face, or ping-pong blinking. A face set
 * through SetId freezes that behaviour until ResetFacial or EmitDamage releases it, and
 * EnableBattle and EnableNormal choose which blink list and default face apply.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AcHeroFaceTextureController : LcMonoBehaviour , AiBattleHeroFacialEventReceiver {

	
	[SerializeField]
	AcHeroFaceTextureSetting[] m_settingList;
	
	/// <summary>
	/// When true, face changes, lip sync and damage calls are dropped, but default-face setters and
	/// the battle/normal switches still apply.
	/// </summary>
	public bool IsIgnoreFace;
	
	/// <summary>
	/// Holds only entries whose material lookup succeeded, so an index here need not match the
	/// position in m_settingList.
	/// </summary>
	List<AcTargetFaceInfo>		m_targetFaceInfoList = new List<AcTargetFaceInfo>();
	/// <summary>
	/// Shows face aId on entry aIndex and holds it; blinking, damage and lip sync stay paused until
	/// ResetFacial or EmitDamage.
	/// </summary>
	public void SetId( int aId , int aIndex = 0 )
	{
        if (IsIgnoreFace)
        {
            return;
        }
        
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].SetId(aId);
	}
	
	/// <summary>
	/// Stores the normal and battle fallback faces used by ResetFacial and by the end of a damage
	/// face; the face on screen does not change.
	/// </summary>
	public void SetDefaultId( int aId , int aBattleId , int aIndex = 0 )
	{
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].SetDefaultId(aId,aBattleId);
	}
	
	public void ResetFacial( int aIndex = 0 )
	{
        if (IsIgnoreFace)
        {
            return;
        }
        
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].ResetFacial();
	}
	
	public void SendFacial( int aFacialId , int aIndex = 0 )
	{
        if (IsIgnoreFace)
        {
            return;
        }
        
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].SendFacial(aFacialId);
	}
	
	/// <summary>
	/// Replaces only the default for the entry's current mode, battle or normal.
	/// </summary>
	public void SendFacialDefault( int aFacialId , int aIndex = 0 )
	{
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].SendFacialDefault(aFacialId);
	}
	
	/// <summary>
	/// Queues a face that the next ResetFacial shows once in place of the default.
	/// </summary>
	public void SendFacialDefaultOnce( int aFacialId , int aIndex = 0 )
	{
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].SendFacialDefaultOnce(aFacialId);
	}
	
	/// <summary>
	/// Picks a weighted random damage face, which holds for its duration and then returns to the
	/// default.
	/// </summary>
	public void EmitDamage(int aIndex=0)
	{
        if (IsIgnoreFace)
        {
            return;
        }
        
		if( LcUtility.IsNullOrEmptyList( m_targetFaceInfoList ) ) return;
		m_targetFaceInfoList[aIndex].EmitDamage();
	}
	
	/// <summary>
	/// Fills dst with new setting objects through Copy; dst's live face entries are not rebuilt
	/// here, which ReInitialize does.
	/// </summary>
	public void CopyParam( AcHeroFaceTextureController dst )
	{
		dst.m_settingList = new AcHeroFaceTextureSetting[ m_settingList.Length ];
		
		for( int i = 0; i < m_settingList.Length;i++ )
		{
			AcHeroFaceTextureSetting temp = new AcHeroFaceTextureSetting();
			m_settingList[i].Copy( temp );
			dst.m_settingList[i] = temp;
		}
	}
	
	/// <summary>
	/// Switches every entry to the battle blink list and battle default; the visible face changes
	/// only at the next blink step, reset or damage end.
	/// </summary>
	public void EnableBattle()
	{
		for( int i = 0; i < m_targetFaceInfoList.Count;i++ )
		{
			m_targetFaceInfoList[i].EnableBattle();
		}
	}

	public void EnableNormal()
	{
		for( int i = 0; i < m_targetFaceInfoList.Count;i++ )
		{
			m_targetFaceInfoList[i].EnableNormal();
		}
	}

    /// <summary>
    /// An empty name or a voice with no record for this hero does nothing.
    /// </summary>
    public void PlayLipSync(string aVoiceName, int aHeroId, float aVoiceLen, int aFaceIndex)
    {
        if (IsIgnoreFace)
        {
            return;
        }

        if (string.IsNullOrEmpty(aVoiceName))
        {
            return;
        }
        AcMasterDataSoundVoiceRecord voiceRecord = AcMasterDataSoundVoice.GetRecord(aHeroId, aVoiceName);
        if (voiceRecord == null)
        {
            return;
        }
        PlayLipSync(voiceRecord, aVoiceLen, aFaceIndex);
    }

    /// <summary>
    /// A length of zero or less lets the entry use the clip length instead.
    /// </summary>
    public void PlayLipSync(AcMasterDataSoundVoiceRecord aVoiceRecord, float aVoiceLen, int aFaceIndex)
    {
        if (IsIgnoreFace)
        {
            return;
        }

        if (aVoiceRecord == null)
        {
            return;
        }

        m_targetFaceInfoList[aFaceIndex].PlayLipSync(aVoiceRecord, aVoiceLen);
    }

	/// <summary>
	/// Disposing each entry destroys its material before the base teardown runs.
	/// </summary>
	protected override void _onDestroy()
	{
		for( int i = 0; i < m_targetFaceInfoList.Count;i++ )
		{
			m_targetFaceInfoList[i].Dispose();
		}
		m_targetFaceInfoList.Clear();
		base._onDestroy();
	}
	

	protected override void _onAwake()
	{
        // In the editor outside play mode, entries are built only while the timeline window is
        // open; otherwise the list stays empty and Update does nothing.
        if (!AcEditorBridge.IsOpenTimelineWindow && !Application.isPlaying)
        {
            return;
        }

		base._onAwake();
		
		for( int i = 0; i < m_settingList.Length;i++ )
		{
			AcHeroFaceTextureSetting setting = m_settingList[i];
			AcTargetFaceInfo targetFaceInfo = new AcTargetFaceInfo();
			// A setting whose suffix matches no material is skipped.
			if( !targetFaceInfo.Initialize(setting,gameObject) )
			{
				continue;
			}
			
			m_targetFaceInfoList.Add( targetFaceInfo );
		}
	}
    /// <summary>
    /// Disposes and rebuilds all entries from the current m_settingList, for example after
    /// CopyParam; unlike _onAwake it has no editor guard.
    /// </summary>
    public void ReInitialize()
    {
        DestroyAllMaterials();

        m_targetFaceInfoList.Clear();

        for (int i = 0; i < m_settingList.Length; i++)
        {
            AcHeroFaceTextureSetting setting = m_settingList[i];
            AcTargetFaceInfo targetFaceInfo = new AcTargetFaceInfo();
            if (!targetFaceInfo.Initialize(setting, gameObject))
            {
                continue;
            }

            m_targetFaceInfoList.Add(targetFaceInfo);
        }
    }
    private void DestroyAllMaterials()
    {
        for (int i = 0; i < m_targetFaceInfoList.Count; i++)
        {
            m_targetFaceInfoList[i].Dispose();
        }
    }

	/// <summary>
	/// Runs in the editor too because of ExecuteInEditMode; an empty list makes it a no-op.
	/// </summary>
	void Update()
	{
		for( int i = 0; i < m_targetFaceInfoList.Count;i++ )
		{
			m_targetFaceInfoList[i].Update();
		}
	}

	/// <summary>
	/// One face material plus its expression state: the shown face id, the default faces, and the
	/// timers for blink, damage and lip sync.
	/// </summary>
	[System.Serializable]
	class AcTargetFaceInfo : LcDisposable
	{
		AcHeroFaceTextureSetting		m_setting;
		
		Material						m_material;
		
		/// <summary>
		/// 0 means no one-shot default is queued.
		/// </summary>
		int							m_defaultFaceIdOnce = 0;
		int							m_defaultFaceId = 1;
		int							m_currentFaceId = 1;
		Vector2						m_st = Vector2.zero;
		
		float						m_elapsedTimeBlink;
		int							m_blinkIndex;
		
		float						m_damageFaceTotalRatio;
		float						m_elapsedTimeDamage;

		bool						m_isBattleStart;
		
		int							m_battleDefaultFaceId = 1;
		
		
		/// <summary>
		/// True while an explicitly set face is held; Update and PlayLipSync do nothing until it is
		/// cleared.
		/// </summary>
		bool						m_isEventFace;

        float m_lipSyncInterval;
        int m_lipSyncIndex;
        float m_elapsedTimeLipSync;
        bool m_isLipSync;
        List<int> m_lipSyncFaceIdList = new List<int>();

		protected override void _onDisposeManaged()
		{
			if( m_material != null ) GameObject.DestroyImmediate( m_material );
			base._onDisposeManaged ();
		}

		
		/// <summary>
		/// Any face set here becomes an event face and ends lip sync; internal callers that want
		/// automation to continue clear m_isEventFace right after.
		/// </summary>
		public void SetId( int aId )
		{
			_setId(aId);
			m_currentFaceId = aId;
			m_isEventFace = true;
            _clearRipSync();
		}

        /// <summary>
        /// Lip-sync steps use this so that the event flag and the lip-sync state stay as they are.
        /// </summary>
        void _setLipSyncId(int aId)
        {
            _setId(aId);
            m_currentFaceId = aId;
        }
		
		/// <summary>
		/// Ids start at 1: bits 0-1 of idx step the offset down by 0.125, bit 2 steps right by
		/// 0.25, bit 3 steps down by 0.5, and each further 16 steps right by 0.5. Example: id 6
		/// gives idx 5, x = 0.25, y = -0.125; id 21 gives idx 20, x = 0.5 + 0.25 = 0.75, y = 0.
		/// </summary>
		void _setId( int aId )
		{
			if( m_material == null ) return;

			int idx = aId - 1;

			m_st.x = ( idx / ( 4*4 ) )*0.500f + (idx/4)%2*0.25f;
			m_st.y = -((idx/(4*2))%2*0.500f + (idx%4)*0.125f);

			m_material.mainTextureOffset = m_st;
		}
		


		public void SetDefaultId( int aId , int aBattleId )
		{
			m_defaultFaceId = aId;
			m_battleDefaultFaceId = aBattleId;
		}
		
		/// <summary>
		/// Which default is replaced depends on whether battle mode is on.
		/// </summary>
		public void SetDefaultId( int aId )
		{
			if( m_isBattleStart )
			{
				m_battleDefaultFaceId = aId;	
			}
			else
			{
				m_defaultFaceId = aId;
			}
		}

		/// <summary>
		/// A queued one-shot face wins over the mode default and is consumed; clearing
		/// m_isEventFace afterwards lets blink or damage resume if the shown face belongs to those
		/// lists.
		/// </summary>
		public void ResetFacial()
		{
			if( m_defaultFaceIdOnce != 0 )
			{
				SetId(m_defaultFaceIdOnce);
				m_defaultFaceIdOnce = 0;
			}
			else
			{
				SetId( m_isBattleStart ? m_battleDefaultFaceId:m_defaultFaceId );
			}
			
			m_isEventFace = false;
		}

		public void SendFacial( int aFacialId )
		{
			SetId( aFacialId );
		}

		public void SendFacialDefault( int aFacialId )
		{
			SetDefaultId( aFacialId );
		}
		
		
		public void SendFacialDefaultOnce( int aFacialId )
		{
			m_defaultFaceIdOnce = aFacialId;
		}
		
		/// <summary>
		/// _emitDamage sets the face through SetId, which marks it as an event face, so the flag is
		/// cleared for Update to count the damage duration down; with no damage faces only the flag
		/// is cleared, which still releases a held face.
		/// </summary>
		public void	EmitDamage()
		{
			_emitDamage();
			m_isEventFace = false;
		}
		
		public void EnableBattle()
		{
			m_isBattleStart = true;
		}

		public void EnableNormal()
		{
			m_isBattleStart = false;
		}

        public void PlayLipSync(AcMasterDataSoundVoiceRecord aVoiceRecord, float aVoiceLen)
        {
            if (aVoiceRecord == null)
            {
                return;
            }
            // Lip sync never overrides a held event face.
            if (m_isEventFace)
            {
                return;
            }
            // The length falls back from the given value, to the audio clip length, to 0.5 s.
            float voiceLength = aVoiceLen;
            if (voiceLength <= 0)
            {
                voiceLength = AcAudioManager.GetLength(aVoiceRecord.file);
                if (voiceLength <= 0)
                {
                    voiceLength = 0.5f;
                }
            }
            // Each character of the record's facial string maps to the first lip setting whose
            // Text starts with it, and unmatched characters add no step; with settings for 'a' and
            // 'o', "aox" gives two steps.
            m_lipSyncFaceIdList.Clear();
            for (int i = 0; i < aVoiceRecord.facial.Length; i++)
            {
                char focialText = aVoiceRecord.facial[i];
                for (int j = 0; j < m_setting.LipSettingList.Length; j++)
                {
                    if (focialText == m_setting.LipSettingList[j].Text[0])
                    {
                        m_lipSyncFaceIdList.Add(m_setting.LipSettingList[j].FaceId);
                        break;
                    }
                }
            }
            // If no character maps to a shape, the current face and state stay unchanged.
            if (LcUtility.IsNullOrEmptyList(m_lipSyncFaceIdList))
            {
                return;
            }
            _setLipSyncId(m_lipSyncFaceIdList[0]);
            // Each shape gets an equal share: a 2 s voice with 4 shapes shows each for 0.5 s.
            // Shape 0 is shown now; each step moves the index on before showing its shape.
            m_lipSyncInterval = voiceLength / m_lipSyncFaceIdList.Count;
            m_lipSyncIndex = 0;
            m_elapsedTimeLipSync = m_lipSyncInterval;
            m_isLipSync = true;
        }
		
		/// <summary>
		/// Returns false when aGo has no material with the setting's suffix. The blink timer and
		/// current id come from the first normal blink element, since the entry starts in normal
		/// mode, but the material offset stays as it is until the first face change.
		/// </summary>
		public bool Initialize( AcHeroFaceTextureSetting aSetting , GameObject aGo )
		{
			m_setting = aSetting;
			m_material = LcUtility.GetMaterialSurfix( aGo , aSetting.TargetMaterialSurfix );

			if( m_material == null )
				return false;

		
			AcHeroFaceTextureBlinkElement[] blinkElementList = _getCurrentBlinkElement();
			
			AcHeroFaceTextureBlinkElement blinkElement = blinkElementList[0];
			
			m_elapsedTimeBlink = Random.Range(blinkElement.DurationMin,blinkElement.DurationMax);
			
			m_currentFaceId = blinkElement.FaceId;
			
			m_defaultFaceId = aSetting.BlinkElementList[0].FaceId;
			m_battleDefaultFaceId = aSetting.BattleBlinkElementList[0].FaceId;
			
			// Computed once, so later edits to the damage list do not change the weight total.
			m_damageFaceTotalRatio = _getDamageFaceTotalRatio();
			
			return true;
		}
	
		/// <summary>
		/// A held event face stops everything; lip sync goes before damage and blink; damage runs
		/// only while a damage face is shown; blink runs only while the shown face is in the
		/// current blink list. Any other face stays until it is reset.
		/// </summary>
		public void Update()
		{
            if( m_isEventFace ) return;
            
			float dt = AcTimer.GetTimer( TIMER.GAME ).deltaTime;
			
            bool isDamageFaceId = _isDamageFaceId( m_currentFaceId );
            bool isBlinkFaceId = _isBlinkFaceId( m_currentFaceId );
            
            if( !isBlinkFaceId && !isDamageFaceId && !m_isLipSync ) return;

            if( isDamageFaceId && !m_isLipSync )
			{
				_updateDamage(dt);
			}

            else if( m_isLipSync )
            {
                _updateLipSync( dt );
            }

            else if( isBlinkFaceId )
			{
				_updateBlink(dt);
			}

		}

		bool	_isBlinkFaceId( int aId )
		{
			if( m_setting == null ) return false;
			AcHeroFaceTextureBlinkElement[] blinkElementList = _getCurrentBlinkElement();
			foreach( AcHeroFaceTextureBlinkElement element in blinkElementList )
			{
				if( element.FaceId == aId )
				{
					return true;
				}
			}
			return false;
		}
		
		void	_updateBlink(float aDt)
		{
			m_elapsedTimeBlink -= aDt;
			if( m_elapsedTimeBlink <= 0 )
			{
				m_blinkIndex++;
				_setBlinkStep();
			}
		}
		
		/// <summary>
		/// Walks the blink list forward then back without repeating the ends, with a period of 2n-2
		/// steps. For n = 3, m_blinkIndex 0,1,2,3 shows elements 0,1,2,1, and 4 wraps to 0; with n
		/// = 1 the index always wraps to 0.
		/// </summary>
		void	_setBlinkStep()
		{
			AcHeroFaceTextureBlinkElement[] blinkElementList = _getCurrentBlinkElement();
			if ( (blinkElementList.Length*2-2) <= m_blinkIndex )
			{
				m_blinkIndex = 0;
			}
			
			int idx = blinkElementList.Length > m_blinkIndex?m_blinkIndex:blinkElementList.Length*2 - m_blinkIndex - 2;
			AcHeroFaceTextureBlinkElement blinkElement = blinkElementList[idx];
			
			m_elapsedTimeBlink = UnityEngine.Random.Range(blinkElement.DurationMin,blinkElement.DurationMax);
			
			
			SetId( blinkElement.FaceId );
			
			// SetId marked this as an event face, so clearing the flag keeps blinking automatic.
			m_isEventFace = false;
		}
		
		
		AcHeroFaceTextureBlinkElement[] _getCurrentBlinkElement()
		{
			return !m_isBattleStart? m_setting.BlinkElementList: m_setting.BattleBlinkElementList;
		}

		/// <summary>
		/// Weighted pick: a roll in [0, total] is reduced by each ratio until it fits. With ratios
		/// 1 and 3 (total 4), a roll of 2.5 passes the first, becomes 1.5 and picks the second;
		/// nothing is set if rounding lets the roll exceed every share.
		/// </summary>
		void	_emitDamage()
		{
			if( m_setting.DamageFaceList.Length <= 0 )
			{
				return;
			}
			
			float randomRate = UnityEngine.Random.Range(0,m_damageFaceTotalRatio);
			
			for( int i = 0;i < m_setting.DamageFaceList.Length;i++ )
			{
				AcHeroFaceTextureDamage damage = m_setting.DamageFaceList[i];
				if( randomRate <= damage.Ratio )
				{
					m_elapsedTimeDamage = damage.Duration;
					SetId(damage.FaceId);
					
					return;
				}
				randomRate -= damage.Ratio;
				
			}
		}

		float	_getDamageFaceTotalRatio()
		{
			
			if( m_setting.DamageFaceList.Length <= 0 )
				return 0;
			
			float total = 0;
			for( int i = 0;i < m_setting.DamageFaceList.Length;i++ )
			{
				total += m_setting.DamageFaceList[i].Ratio;
			}
			
			return total;
		}
		
		bool	_isDamageFaceId( int aFaceId )
		{
			for( int i = 0; i < m_setting.DamageFaceList.Length;i++ )
			{
				if( m_setting.DamageFaceList[i].FaceId == aFaceId )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When the duration runs out, the mode's default face is shown and automation resumes.
		/// </summary>
		void	_updateDamage( float aDt )
		{
			m_elapsedTimeDamage -= aDt;
			if( m_elapsedTimeDamage <= 0 )
			{
				SetId( m_isBattleStart ? m_battleDefaultFaceId : m_defaultFaceId );
				
				m_isEventFace = false;
			}
		
		}
        /// <summary>
        /// Overshoot past zero is dropped, so the next step gets a full interval; after the last
        /// step the face resets to the default.
        /// </summary>
        void _updateLipSync(float aDt)
        {
            m_elapsedTimeLipSync -= aDt;
            if (m_elapsedTimeLipSync <= 0)
            {
                m_lipSyncIndex++;
                if (m_lipSyncIndex < m_lipSyncFaceIdList.Count)
                {
                    _setLipSyncId(m_lipSyncFaceIdList[m_lipSyncIndex]);
                    m_elapsedTimeLipSync = m_lipSyncInterval;
                }
                else
                {
                    ResetFacial();
                    _clearRipSync();
                }
            }
        }
        void _clearRipSync()
        {
            m_isLipSync = false;
        }

    }
}
