/*
 * Sets up the camera and fog for the competition top screen, and puts them back when the screen is
 * left. Init loads seven camera clips (four onto the main camera's Animation and three onto
 * CompeEffectManager's). It saves the current camera parent, angle, background, fog and field of
 * view, then applies the serialized colors and fog. It then plays the entry clip and waits for it
 * to finish before moving the camera under the effect manager's CameraParent and starting the loop
 * clip. From then on LateUpdate sets the field of view from that parent's z scale, until Revert
 * restores the saved values.
 */
using System;
using UnityEngine;
using UniRx;

namespace Main.Competition
{
	public class CompeTopEnvironment : MonoBehaviour
	{
		/// <summary>
		/// The IN/OUT pairs play on the main camera's Animation, picked by whether the top view was
		/// home when Init ran. The last three play on CompeEffectManager's camera Animation.
		/// </summary>
		private const string CAMERA_ANIMATION_NAME_IN_FROM_HOME = "ch_cam_anim_menu_default_to_compe00";
		private const string CAMERA_ANIMATION_NAME_OUT_FROM_HOME = "ch_cam_anim_menu_compe_to_default00";
		private const string CAMERA_ANIMATION_NAME_IN_FROM_OTHER = "ch_cam_anim_menu_gacha_to_compe00";
		private const string CAMERA_ANIMATION_NAME_OUT_FROM_OTHER = "ch_cam_anim_menu_compe_to_gacha00";
		private const string CAMERA_ANIMATION_NAME_MAIN_LOOP = "st_cam_anim_home_compe00";
		private const string CAMERA_ANIMATION_NAME_WIN_BLUE = "st_cam_anim_home_compe01";
		private const string CAMERA_ANIMATION_NAME_WIN_RED = "st_cam_anim_home_compe02";

		/// <summary>
		/// Applied to the camera and RenderSettings in Init. The values they replace are kept in
		/// the backup fields below and put back by Revert.
		/// </summary>
		[SerializeField]
		private Color m_bgColor = default(Color);
		[SerializeField]
		private Color m_fogColor = default(Color);
		[SerializeField]
		private float m_fogStartDistance;
		[SerializeField]
		private float m_fogEndDistance;

		/// <summary>
		/// Taken from the main camera in Awake. Holds the entry and exit clips.
		/// </summary>
		private Animation m_mainCameraAnimation;
		private Transform m_cameraLookAtTarget;
		/// <summary>
		/// Time of the current clip, saved by Pause and written back by Resume.
		/// </summary>
		private float m_cameraPauseTime;
		private bool m_isFromHomeView;
		/// <summary>
		/// Becomes true only after the entry clip has finished and the camera has been moved under
		/// the effect parent. Until then LateUpdate leaves the field of view alone.
		/// </summary>
		private bool m_isInitialized;
		/// <summary>
		/// Set by _cameraAnimationBlend. Pause and Resume read it to know which effect clip to
		/// freeze and continue.
		/// </summary>
		private string m_currentCameraAnimationName;
		private Transform m_backupCameraParent;
		private Vector3 m_backupCameraAngle;
		private Color m_backupBgColor;
		private Color m_backupFogColor;
		private float m_backupFogStartDistance;
		private float m_backupFogEndDistance;
		private float m_backupFieldOfView;

		//	========================================

		public UniRx.IObservable<Unit> Init()
		{
			// The returned observable emits once and completes only after the entry clip has
			// played through. It returns Disposable.Empty, so disposing the subscription does not
			// stop the loads or the wait.
			return Observable.Create<Unit>((obs) =>
			{
                // WhenAll fires once all seven loads have completed. A clip that is already
                // registered on its target Animation completes at once, without loading again.
                Observable.WhenAll( new []
                {
                    _loadCameraAnimationAsObservable( m_mainCameraAnimation, CAMERA_ANIMATION_NAME_IN_FROM_HOME ),
                    _loadCameraAnimationAsObservable( m_mainCameraAnimation, CAMERA_ANIMATION_NAME_OUT_FROM_HOME ),
                    _loadCameraAnimationAsObservable( m_mainCameraAnimation, CAMERA_ANIMATION_NAME_IN_FROM_OTHER ),
                    _loadCameraAnimationAsObservable( m_mainCameraAnimation, CAMERA_ANIMATION_NAME_OUT_FROM_OTHER ),
                    _loadCameraAnimationAsObservable( CompeEffectManager.Instance.CameraAnimation, CAMERA_ANIMATION_NAME_MAIN_LOOP ),
					_loadCameraAnimationAsObservable( CompeEffectManager.Instance.CameraAnimation, CAMERA_ANIMATION_NAME_WIN_BLUE ),
					_loadCameraAnimationAsObservable( CompeEffectManager.Instance.CameraAnimation, CAMERA_ANIMATION_NAME_WIN_RED )
                } ).Subscribe( _ =>
                {
                    // The backups are taken before anything is changed, so that Revert can return
                    // to the state from before Init.
                    m_backupCameraParent = MainControl.Instance.MainCamera.transform.parent;
                    m_backupCameraAngle = MainControl.Instance.MainCamera.transform.localEulerAngles;
                    m_backupBgColor = MainControl.Instance.MainCamera.backgroundColor;
                    m_backupFogColor = RenderSettings.fogColor;
                    m_backupFogStartDistance = RenderSettings.fogStartDistance;
                    m_backupFogEndDistance = RenderSettings.fogEndDistance;
                    m_backupFieldOfView = MainControl.Instance.MainCamera.fieldOfView;

                    MainControl.Instance.MainCamera.backgroundColor = m_bgColor;
                    RenderSettings.fogColor = m_fogColor;
                    RenderSettings.fogStartDistance = m_fogStartDistance;
                    RenderSettings.fogEndDistance = m_fogEndDistance;
                    
                    // Saved so that PlayBackCameraAnimation later picks the matching exit clip:
                    // coming from home uses IN_FROM_HOME now and OUT_FROM_HOME later, otherwise
                    // the other pair.
                    m_isFromHomeView = MainControl.Instance.IsTopViewHome();
                    var animName = m_isFromHomeView ? CAMERA_ANIMATION_NAME_IN_FROM_HOME : CAMERA_ANIMATION_NAME_IN_FROM_OTHER;
                    MainControl.Instance.HomeUtil.MainCameraAnimationBlend( animName );
                    // WaitUntil checks every frame until the entry clip's normalizedTime reaches
                    // 1.0, that is, one full play. The observable then emits once.
                    UniRx.IObservable<Unit> waitCameraInAnimationObservable = Observable.FromCoroutine( () =>
                    {
                        return new WaitUntil( () => m_mainCameraAnimation[animName].normalizedTime >= 1.0f );
                    }, false );
                    waitCameraInAnimationObservable.Subscribe( _3 =>
                    {
                        // The main camera's Animation is disabled so it stops moving the
                        // transform. The camera is reset to zero and turned 180 degrees around Y,
                        // then parented with its local values kept, so the effect manager's clips
                        // move it from there.
                        m_mainCameraAnimation.enabled = false;
                        MainControl.Instance.MainCamera.transform.localPosition = Vector3.zero;
                        MainControl.Instance.MainCamera.transform.localEulerAngles = new Vector3( 0.0f, 180.0f, 0.0f );
                        CompeEffectManager.Instance.gameObject.SetActive( true );
                        MainControl.Instance.MainCamera.transform.SetParent( CompeEffectManager.Instance.CameraParent, false );
                        PlayCameraLoop( common.CompetitionTeam.NONE );

                        // Set only after the camera has been moved, so LateUpdate does not change
                        // the field of view while the entry clip is blending.
                        m_isInitialized = true;
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    } );
                } );
				return Disposable.Empty;
			});
		}

		/// <summary>
		/// Uses the backups taken in Init. m_isInitialized is cleared so LateUpdate stops changing
		/// the restored field of view.
		/// </summary>
		public void Revert()
		{
			m_mainCameraAnimation.enabled = true;
			m_isInitialized = false;
			MainControl.Instance.MainCamera.transform.SetParent( m_backupCameraParent, false );
			MainControl.Instance.MainCamera.transform.localEulerAngles = m_backupCameraAngle;
			MainControl.Instance.MainCamera.backgroundColor = m_backupBgColor;
			RenderSettings.fogColor = m_backupFogColor;
			RenderSettings.fogStartDistance = m_backupFogStartDistance;
			RenderSettings.fogEndDistance = m_backupFogEndDistance;
			MainControl.Instance.MainCamera.fieldOfView = m_backupFieldOfView;
		}

		/// <summary>
		/// Blends the main loop clip on the effect manager's Animation and records it as the
		/// current clip for Pause and Resume.
		/// </summary>
		public void PlayCameraLoop( common.CompetitionTeam aLookAtTeam )
		{
			_cameraAnimationBlend( CAMERA_ANIMATION_NAME_MAIN_LOOP );
		}

        /// <summary>
        /// The win methods start their clip at normalizedTime 0. The Finish variants jump to 1.0,
        /// the clip's final pose.
        /// </summary>
        public void PlayCameraWinBlue()
        {
            _playCameraWin(CAMERA_ANIMATION_NAME_WIN_BLUE, 0.0f);
        }

		public void PlayCameraWinBlueFinish()
		{
            _playCameraWin(CAMERA_ANIMATION_NAME_WIN_BLUE, 1.0f);
		}

        public void PlayCameraWinRed()
        {
            _playCameraWin(CAMERA_ANIMATION_NAME_WIN_RED, 0.0f);
        }

        public void PlayCameraWinRedFinish()
        {
            _playCameraWin(CAMERA_ANIMATION_NAME_WIN_RED, 1.0f);
        }

        /// <summary>
        /// The exit clip is picked from m_isFromHomeView, which Init sets. It blends on the main
        /// camera's Animation, not the effect one.
        /// </summary>
        public void PlayBackCameraAnimation()
		{
			if( m_isFromHomeView )
			{
				MainControl.Instance.HomeUtil.MainCameraAnimationBlend( CAMERA_ANIMATION_NAME_OUT_FROM_HOME );
			}
			else
			{
				MainControl.Instance.HomeUtil.MainCameraAnimationBlend( CAMERA_ANIMATION_NAME_OUT_FROM_OTHER );
			}
		}

		/// <summary>
		/// Saves the current effect clip's time, stops it, and moves the camera back to its parent
		/// from before Init with local values kept. Resume undoes these steps.
		/// </summary>
		public void Pause()
		{
			m_cameraPauseTime = CompeEffectManager.Instance.CameraAnimation[m_currentCameraAnimationName].time;
			CompeEffectManager.Instance.CameraAnimation.Stop( m_currentCameraAnimationName );
			MainControl.Instance.MainCamera.transform.SetParent( m_backupCameraParent, false );
		}

		public void Resume()
		{
			MainControl.Instance.MainCamera.transform.SetParent( CompeEffectManager.Instance.CameraParent, false );
			// The saved time is restored before Blend so the clip continues from where Pause
			// stopped it.
			CompeEffectManager.Instance.CameraAnimation[m_currentCameraAnimationName].time = m_cameraPauseTime;
            _cameraAnimationBlend( m_currentCameraAnimationName );
		}

		//	========================================

		private void Awake()
		{
			// Awake runs before Init is called, so this Animation is ready to receive the loaded
			// clips.
			m_mainCameraAnimation = MainControl.Instance.MainCamera.GetComponent<Animation>();
		}
		
		private void LateUpdate()
		{
			if( m_isInitialized )
			{
				// The z scale of CameraParent is used as the field of view in degrees. For
				// example, an animated z scale of 60 gives a 60° view.
				MainControl.Instance.MainCamera.fieldOfView = CompeEffectManager.Instance.CameraParent.localScale.z;
			}
		}

		/// <summary>
		/// Completes at once if a clip named name already exists on aTargetAnim. Otherwise it loads
		/// the clip from an asset bundle at the "Camera/" path, adds it under name, then emits and
		/// completes. Load errors are passed on to the subscriber.
		/// </summary>
		private UniRx.IObservable<Unit> _loadCameraAnimationAsObservable( Animation aTargetAnim, string name )
		{
			return Observable.Create<Unit>( ( obs ) =>
			{
				if( _isCameraAnimationReady( aTargetAnim, name ) )
				{
					obs.OnNext( Unit.Default );
					obs.OnCompleted();
				}
				else
				{
					string clipPath = (string)( StringBufferTemporary.Sbt.i + "Camera/" + name );
					LcAssetBundleLoaderEx.LoadAssetAsObservable<AnimationClip>( clipPath, true ).Subscribe
					( ( clip ) =>
					{
						aTargetAnim.AddClip( clip, name );
						obs.OnNext( Unit.Default );
						obs.OnCompleted();
					}
					, ( e ) =>
					{
						obs.OnError( e );
					});
				}
				return Disposable.Empty;
			});
		}

		private bool _isCameraAnimationReady( Animation aTargetAnim, string name )
		{
			// Animation's indexer returns null for a clip name that was never added.
			return aTargetAnim[name] != null;
		}

		private void _cameraAnimationBlend( string aAnimationName )
		{
			m_currentCameraAnimationName = aAnimationName;
			CompeEffectManager.Instance.CameraAnimation.Blend( aAnimationName );
		}

		private void _playCameraWin( string aAnimationName, float aNormalizedTime )
		{
			// Stops every clip on the effect Animation first, so the win clip does not blend with
			// the loop. Setting normalizedTime afterwards chooses the start (0) or the end (1).
			CompeEffectManager.Instance.CameraAnimation.Stop();
			this._cameraAnimationBlend( aAnimationName );
			CompeEffectManager.Instance.CameraAnimation[aAnimationName].normalizedTime = aNormalizedTime;
		}
    }
}
