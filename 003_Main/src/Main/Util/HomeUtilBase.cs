/*
 * Collects the sound, camera animation, web window and Animator helpers that home-screen
 * components inherit. Sound calls take a file name string, a typed enum or a raw int; the enum and
 * int forms turn into the lowercased enum name and end in the string form, which calls
 * AcAudioManager. The Animator helpers act on the hero animator from HeroManager and skip silently
 * when there is none. The camera helpers use the legacy Animation component that Start takes from
 * MainControl's main camera, and they load clips from the "Camera/" asset path on demand and cache
 * them on that component under their name.
 */
using UnityEngine;
using structure;
using UniRx;
using Main.World;
using Main.Common;

namespace Main.Util
{
    /// <summary>
    /// Lowercases the enum name to form the asset name. An int cast to SoundBgm with no matching
    /// member gives its digits as text instead.
    /// </summary>
    internal static class SoundBgmExt
    {
        public static string Name(this SoundBgm sound)
        {
            return sound.ToString().ToLower();
        }
    }

    /// <summary>
    /// For example, SoundSeMain.SE_UI_OK00 becomes "se_ui_ok00". The SE overloads below all go
    /// through this conversion.
    /// </summary>
    internal static class SoundSeMainExt
    {
        public static string Name(this SoundSeMain sound)
        {
            return sound.ToString().ToLower();
        }
    }

    internal static class SoundSystemVoiceExt
    {
        public static string Name(this SoundSystemVoice sound)
        {
            return sound.ToString().ToLower();
        }
    }

    /// <summary>Home画面で使うメソッドを纏めておくクラス </summary>
	public class HomeUtilBase : MonoBehaviour
    {

        #region SE・Voice

        /// <summary>
        /// SE再生動作
        /// </summary>
        public void PlaySe(string file)
        {
            // Plays the named file with fixed arguments 0, 0 and the loop flag false. Every enum
            // or int SE overload ends up here.
            AcAudioManager.PlaySe(file, 0, 0, false);
        }

        /// <summary>
        /// SE停止動作
        /// </summary>
        public void StopSe(string file)
        {
            // Stops the sound by file name, so it must be given the same lowercased name that
            // started it.
            AcAudioManager.StopSe(file, 0d);
        }

        /// <summary>
        /// SE再生動作（ループ）
        /// </summary>
        public void PlaySeLoop(string file)
        {
            // Makes the same AcAudioManager call as PlaySe, but with the loop flag true. StopSe
            // with the same name is its stopping counterpart here.
            AcAudioManager.PlaySe(file, 0, 0, true);
        }

        /// <summary>
        /// システムボイス再生動作
        /// </summary>
        public void PlaySystemVoice(string file)
        {
            AcAudioManager.PlaySystemVoice(file, 0f, 0f);
        }

		/// <summary>
		/// ヒーローボイスの再生
		/// </summary>
		public void PlayHeroVoice(int aGroupId)
		{
			// Passes the group id straight to HeroManager.PlayVoice; no lookup is done here.
			Singleton<HeroManager>.Instance.PlayVoice(aGroupId);
		}

        /// <summary>
        /// SE再生動作
        /// </summary>
        public void PlaySe(SoundSeMain soundName)
        {
            PlaySe(SoundSeMainExt.Name(soundName));
        }

		/// <summary>
		/// SE停止動作
		/// </summary>
		public void StopSe(SoundSeMain soundName)
		{
			StopSe(SoundSeMainExt.Name(soundName));
		}

        /// <summary>
        /// SE再生動作（ループ）
        /// </summary>
        public void PlaySeLoop(SoundSeMain soundName)
        {
            PlaySeLoop(SoundSeMainExt.Name(soundName));
        }

        /// <summary>
        /// システムボイス再生動作
        /// </summary>
        public void PlaySystemVoice(SoundSystemVoice soundName)
        {
            PlaySystemVoice(SoundSystemVoiceExt.Name(soundName));
        }

        /// <summary>
        /// SE再生動作
        /// </summary>
        [EnumAction(typeof(SoundSeMain))]
        public void PlaySe(int soundName)
        {
            // Takes the sound as an int and casts it back to SoundSeMain without a range check. A
            // value with no named member would therefore be looked up as its digits.
            PlaySe(SoundSeMainExt.Name((SoundSeMain)soundName));
        }

		/// <summary>
		/// SE停止動作
		/// </summary>
		[EnumAction(typeof(SoundSeMain))]
		public void StopSe(int soundName)
		{
			StopSe(SoundSeMainExt.Name((SoundSeMain)soundName));
		}

        /// <summary>
        /// SE再生動作（ループ）
        /// </summary>
        [EnumAction(typeof(SoundSeMain))]
        public void PlaySeLoop(int soundName)
        {
            PlaySeLoop(SoundSeMainExt.Name((SoundSeMain)soundName));
        }

        /// <summary>
        /// システムボイス再生動作
        /// </summary>
        [EnumAction(typeof(SoundSystemVoice))]
        public void PlaySystemVoice(int soundName)
        {
            PlaySystemVoice(SoundSystemVoiceExt.Name((SoundSystemVoice)soundName));
        }

        #endregion

        #region アニメーション

        /// <summary>
        /// Animator取得用ショートカット
        /// </summary>
        public Animator Anim()
        {
            // Resolved on every call rather than cached, so it reflects whatever hero HeroManager
            // currently reports and may return null.
            return Singleton<HeroManager>.Instance.HeroAnimator();
        }

        /// <summary>
        /// Set only in Start, and only when MainControl is valid. MainCameraAnimationBlend checks
        /// it for null, while the load methods expect it to be set.
        /// </summary>
        protected Animation mainCameraAnimation;

        /// <summary>
        /// A subclass that overrides Start must call base.Start(), or mainCameraAnimation is never
        /// assigned.
        /// </summary>
        protected virtual void Start()
        {
            if (Singleton<MainControl>.IsValid)
            {
                mainCameraAnimation = Singleton<MainControl>.Instance.MainCamera.GetComponent<Animation>();
            }
        }

        /// <summary>
        /// 背景メインカメラのAnimationComponentで再生するアニメーションを1AnimationClip前提のLegacyAnimation対応 </summary> 
        /// <param name="animation">アニメーションネーム</param>
        public void MainCameraAnimationBlend(string animation)
        {
            if (mainCameraAnimation != null)
            {
                // Stop halts every playing state first, so Blend fades the new clip in over
                // Unity's default fade length instead of mixing it with the previous camera clip.
                mainCameraAnimation.Stop();
                mainCameraAnimation.Blend(animation);
            }
        }

        /// <summary>
        /// 背景メインカメラのAnimationComponentで再生するアニメーションをロードする </summary> 
        /// <param name="animation">アニメーションネーム</param>
        /// <param name="uiBlock">ブロックする場合: true</param>
        public IObservable<Unit> MainCameraAnimationLoadAsObservable(string animation, bool uiBlock = false)
        {
            // ロード済みならば空で戻る
            if (mainCameraAnimation.GetClip(animation) != null)
            {
                return Observable.ReturnUnit();
            }

            // Blocking is turned on before the load starts. Both the SelectMany and the Catch
            // branches turn it off again when uiBlock is true.
            if (uiBlock)
            {
                Singleton<MainControl>.Instance.SetBlocking(true);
            }

            // Loads an AnimationClip from "Camera/" plus the name, then registers it under that
            // same name. Later GetClip(animation) calls find it there and skip the load.
            return ((string)(StringBufferTemporary.Sbt.i + "Camera/" + animation)).LoadAssetAsObservable<AnimationClip>(true)
                .SelectMany(clip =>
                {
                    if (uiBlock)
                    {
                        Singleton<MainControl>.Instance.SetBlocking(false);
                    }
                    mainCameraAnimation.AddClip(clip, animation);
                    return Observable.ReturnUnit();
                })
            // ロードダメでもUIブロックは戻さないといけない
            .Catch((System.Exception e) =>
            {
                if (uiBlock)
                {
                    Singleton<MainControl>.Instance.SetBlocking(false);
                }
                // Any exception is turned into a single Unit, so subscribers see one value either
                // way and cannot tell a failed load from a successful one.
                return Observable.ReturnUnit();
            });
        }

        /// <summary>
        /// 背景メインカメラのAnimationComponentで再生するアニメーションを1AnimationClip前提のLegacyAnimation対応 </summary> 
		/// <param name="animation">アニメーションネーム</param>
		/// <param name="uiBlock">ブロックする場合: true</param>
		public IObservable<Unit> MainCameraAnimationLoadAndBlendAsObservable(string animation, bool uiBlock = false)
        {
            // ロード済みならばそのままBlend
            if (mainCameraAnimation.GetClip(animation) != null)
            {
                MainCameraAnimationBlend(animation);
                return Observable.ReturnUnit();
            }

            // The blend runs after the load emits. Because the error path also emits Unit,
            // MainCameraAnimationBlend is reached after a failed load too.
            return MainCameraAnimationLoadAsObservable(animation, uiBlock).SelectMany(clip =>
            {
                MainCameraAnimationBlend(animation);
                return Observable.ReturnUnit();
            });
        }

		/// <summary>
		/// 背景メインカメラのAnimationComponentで再生するアニメーションを1AnimationClip前提のLegacyAnimation対応 </summary> 
        /// <param name="animation">アニメーションネーム</param>
		public void MainCameraAnimationLoadAndBlend(string animation)
        {
            // ロード済みならばそのままBlend
            if (mainCameraAnimation.GetClip(animation) != null)
            {
                MainCameraAnimationBlend(animation);
                return;
            }
            // Starts the load by subscribing with no handlers. Nothing reports completion, and
            // uiBlock keeps its default of false, so the UI is not blocked.
            MainCameraAnimationLoadAndBlendAsObservable(animation).Subscribe();
        }

        #endregion

        #region Window・Web
        /// <summary>
        /// 簡易表示Webview表示
        /// </summary>
        public void ShowSimbleWebView(int index)
        {
            // Opens MainControl's SimpleHtmlWindow at the given index; what each index shows is
            // decided by that window.
            Singleton<MainControl>.Instance.SimpleHtmlWindow.Open(index);
        }
        #endregion

        #region Animator

        #region BindSet
        /// <summary>
        /// Animatorの切り替えパラメータONをコールする
        /// </summary>
        public void AnimSetBoolTrue(string name)
        {
            // These generic forms take the Animator parameter name as a string, for parameters
            // that have no dedicated method in HomeUtil.
            if (Anim() != null)
            {
                Anim().SetBool(name, true);
            }
        }

        /// <summary>
        /// Animatorの切り替えパラメータOFFをコールする
        /// </summary>
        public void AnimSetBoolFalse(string name)
        {
            if (Anim() != null)
            {
                Anim().SetBool(name, false);
            }
        }

        /// <summary>
        /// Animatorの切り替えパラメータTriggerをコールする
        /// </summary>
        public void AnimSetTrigger(string name)
        {
            if (Anim() != null)
            {
                Anim().SetTrigger(name);
            }
        }
        #endregion

        #endregion


    }
}
