/*
 * Plays one Animator state on demand and shows its CanvasGroup only while the state runs. Play
 * enables the animator and starts the state whose name is in key. It then waits on a WaitAnimation
 * built from the animator and 0, hides and disables the animator again, and raises OnCompleted.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace Main.Common
{
    public class AnimatorPlayer : MonoBehaviour
    {
        #region Serialize Field

        [SerializeField] Animator animator;
        [SerializeField] string key;
        [SerializeField] CanvasGroup canvasGroup;

        #endregion Serialize Field

        public UnityEvent OnCompleted;

        //==================================================================

        private void Awake()
        {
            canvasGroup.alpha = 0f;
            animator.enabled = false;
        }

        public void Play()
        {
            animator.enabled = true;
            canvasGroup.alpha = 1f;
            StartCoroutine(AttackAnimationFlow());
        }

        IEnumerator AttackAnimationFlow()
        {
            animator.Play(Animator.StringToHash(key));
            // Waits one frame so the Play request has taken effect before the wait starts.
            yield return null;

            yield return new WaitAnimation(animator, 0);

            animator.enabled = false;
            canvasGroup.alpha = 0f;
            OnCompleted.Invoke();
        }

        /// <summary>
        /// アニメーションが途中で切れることがあるので、強制的にフェードインフェードアウトでアニメーションが見えないようにごまかす。
        /// </summary>
        public void DisableAnimator()
        {
            canvasGroup.alpha = 0f;
            animator.enabled = false;
        }
    }
}
