/*
 * Relays image-cycling events to optional delegate fields, and any that are unset are skipped. A
 * per-frame timer is also driven here: once StartRandomImage sets a positive interval, RandomImage
 * fires every interval until EndRandomImage sets both the interval and the elapsed count back to
 * zero.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Main.Zalvaza {

    public class MedalAnimationEvent : MonoBehaviour {

        public System.Action<float> m_OnStartRandomImage;

        public System.Action m_OnEndRandomImage;

        public System.Action m_OnRandomImage;

        public System.Action m_OnSetupImage;

        /// <summary>切り替える間隔</summary>
        private float m_TimeSpan;

        /// <summary>カウント</summary>
        private float m_TimeCount;

        /// <summary>Start メソッド</summary>
        private void Start() {
            // The subscription is tied to this component through UpdateAsObservable. An interval
            // of zero or less keeps the timer idle, which is the state before any start and after
            // EndRandomImage.
            this.UpdateAsObservable().Subscribe(_ => {
                if (m_TimeSpan <= 0.0f) {
                    return;
                }

                m_TimeCount = m_TimeCount + Time.deltaTime;
                if (m_TimeCount >= m_TimeSpan) {
                    // Subtracting the interval keeps the overshoot. With interval 0.5, count 0.45
                    // and delta 0.1, the count reaches 0.55, the image changes, and 0.05 carries
                    // over. Only one call happens per frame, even when a frame spans several
                    // intervals.
                    m_TimeCount = m_TimeCount - m_TimeSpan;
                    RandomImage();
                }
            });
        }

        /// <summary>
        /// ランダムに表示する画像の変更処理の開始
        /// </summary>
        /// <param name="timeSpan">変更する間隔（秒）</param>
        public void StartRandomImage(float timeSpan) {
            // The count is not reset here, so starting again while the timer runs keeps the time
            // already gathered.
            m_TimeSpan = timeSpan;

            if (m_OnStartRandomImage != null) {
                m_OnStartRandomImage(timeSpan);
            } /* if */
        }

        /// <summary>
        /// ランダムに表示する画像の変更処理の終了
        /// </summary>
        public void EndRandomImage() {
            m_TimeSpan = 0.0f;
            m_TimeCount = 0.0f;

            if (m_OnEndRandomImage != null) {
                m_OnEndRandomImage();
            } /* if */
        }

        /// <summary>
        /// ランダムに画像を表示
        /// </summary>
        public void RandomImage() {
            if (m_OnRandomImage != null) {
                m_OnRandomImage();
            } /* if */
        }

        /// <summary>
        /// 画像の設置
        /// </summary>
        public void SetupImage() {
            if (m_OnSetupImage != null) {
                m_OnSetupImage();
            } /* if */
        }
    }
}
