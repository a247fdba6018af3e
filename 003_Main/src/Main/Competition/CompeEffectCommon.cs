/*
 * A small effect whose only state is whether its GameObject is active: Init and FinishAnimation
 * hide it, and SetActive shows or hides it.
 */
using UnityEngine;

namespace Main.Competition
{
    /// <summary>
    /// コンペ関連の共通エフェクトクラス
    /// </summary>
    public class CompeEffectCommon : MonoBehaviour
    {
        /// <summary>
        /// Overrides can add more setup; this base version starts the effect hidden.
        /// </summary>
        public virtual void Init()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// エフェクト表示
        /// </summary>
        /// <param name="aActive">Active.</param>
        public void SetActive(bool aActive)
        {
            gameObject.SetActive(aActive);
        }

        /// <summary>
        /// エフェクト非表示
        /// </summary>
        public void FinishAnimation()
        {
            gameObject.SetActive(false);
        }
    }
}
