/*
 * Toggles a competition tab between collapsed and expanded heights. A height tween drives the
 * tab's RectTransform height, and a rotation tween turns the icon. A button click plays both
 * tweens forward or backward and blocks further clicks until the height tween finishes. On finish,
 * the expand flag flips and the default duration is restored. Init sets the callbacks and resets
 * both tweens to their start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;
using UniRx;
using uTools;

namespace Main.Competition
{
    public class CompeTopBtnExpansion : MonoBehaviour
    {
        // Serialize
        [SerializeField] private Button         m_btnExpansion;     //!< 拡張ボタン
        [SerializeField] private RectTransform  m_rectTabRoot;      //!< 対抗戦タブのRect
        /// <summary>
        /// Its from and to values are the collapsed and expanded heights, exposed as
        /// MinScrollHeight and MaxScrollHeight.
        /// </summary>
        [SerializeField] private uTweenValue    m_twValueHeight;    //!< 展開ヒークトの高さ用Tween
        [SerializeField] private uTweenRotation m_twRotIcon;        //!< アイコン回転用Tween
        // Private
        private bool    m_isExpand;                 //!< 展開ステータス
        private Vector2 m_rectTabRootSizeDelta;     //!< disableでtwValueが飛んでしまうのを避けるため、事前にvectorを作る
        private Action  m_onStartExpand;           //!< 展開開始時のコールバック
        private Action  m_onFinishedExpand;         //!< 展開終了時のコールバック
        /// <summary>
        /// Captured in Start so an immediate Expand, which sets the duration to 0, can be undone
        /// when the tween finishes.
        /// </summary>
        private float   m_defaultTweenDuration;     //!< デフォルトの所要時間

        /*****************************************************/
        public CompeTopBtnExpansion() {
        }

        /// <summary>対抗戦タブ: 最小幅</summary>
        public float MinScrollHeight { get { return m_twValueHeight.from; } }

        /// <summary>対抗戦タブ: 最大幅</summary>
        public float MaxScrollHeight { get { return m_twValueHeight.to; } }

        /*****************************************************/
        public void Init(Action aOnStartExpand, Action aOnFinishedExpand) {
            m_onStartExpand    = aOnStartExpand;
            m_onFinishedExpand = aOnFinishedExpand;
            m_isExpand         = false;
            m_btnExpansion.interactable = true;
            // Sampling at 0 puts the height and icon at their collapsed start, matching m_isExpand
            // = false.
            m_twValueHeight.Sample(0.0f,false);
            m_twRotIcon.Sample(0.0f, false);
        }
        
        /*****************************************************/
        public void Expand(bool aIsExpand, bool aIsImmediate) {
            // Does nothing when the tab is already in the requested state, so repeated calls do
            // not toggle it back.
            if (aIsExpand != m_isExpand) {
                if (aIsImmediate) {
                    // A zero duration makes the tween finish at once; the finish handler restores
                    // m_defaultTweenDuration.
                    m_twValueHeight.duration = 0.0f;
                }
                // Invoking onClick runs the same handler as a user tap, so callbacks and the
                // expand flag stay consistent.
                m_btnExpansion.onClick.Invoke();
            }
        }

        /*****************************************************/
        private void Start() {
            // 初期値を作り始める前に取らないとOnEnableのタイミングでMaxになる
            m_rectTabRootSizeDelta = new Vector2(m_rectTabRoot.sizeDelta.x, m_rectTabRoot.sizeDelta.y);
            
            //---------------------------------------------
            // ボタンが押されたら再生する
            this.m_btnExpansion.OnClickAsObservable().Subscribe(
                (_ /*none*/) => {
                    // Clicks are blocked until the height tween's onFinished re-enables the
                    // button.
                    this.m_btnExpansion.interactable = false;
                    if(m_onStartExpand != null) m_onStartExpand();
                    // m_isExpand still holds the pre-animation state here, so an expanded tab
                    // plays backward toward the from height.
                    var dir = (this.m_isExpand) ? PlayDirection.Backward : PlayDirection.Forward;
                    this.m_twValueHeight.RePlayCustom(dir);
                    this.m_twRotIcon.RePlayCustom(dir);
                }
            );

            //---------------------------------------------
            // 再生するごとにサイズを反映する
            this.m_defaultTweenDuration = this.m_twValueHeight.duration; // デフォルトでの所用時間
            // Starts the height at the collapsed value; each later change to the tween value is
            // written into the tab's height below.
            this.m_twValueHeight.value  = this.m_twValueHeight.from; // 初期値
            this.m_twValueHeight.ReactiveValue.Subscribe(
                (value) => {
                    this.m_rectTabRootSizeDelta.y  = value;
                    this.m_rectTabRoot.sizeDelta = this.m_rectTabRootSizeDelta;
                }
            );

            //---------------------------------------------
            // 展開アニメ終了時
            this.m_twValueHeight.onFinished.AsObservable().Subscribe(
                (_ /*none*/) => {
                    this.m_btnExpansion.interactable = true;
                    // The flag flips only after the animation completes, so it always describes
                    // the finished state.
                    this.m_isExpand = !this.m_isExpand;
                    // Restores the normal duration after an immediate expand set it to 0.
                    this.m_twValueHeight.duration = m_defaultTweenDuration;
                    if(m_onFinishedExpand != null) m_onFinishedExpand();
                }
            );
        }
    }
}
