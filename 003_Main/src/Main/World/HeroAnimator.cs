/*
 * Forwards named bool parameters and triggers to an Animator handed in through SetAnimator. Each
 * setter does nothing while no animator is set, so calls made before SetAnimator are dropped.
 * IsStateName has no such check and reads layer 0 only. Trigger names differ from method names;
 * for example, TrgGachaIdle sets GachaIdleTrigger.
 */
using UnityEngine;

namespace Main.World {
	public class HeroAnimator : MonoBehaviour {
		private Animator animator;
		
		public void SetAnimator(Animator animator) {
			this.animator = animator;
		}
		
		private bool IsValid() {
			return animator != null;
		}

		public bool IsStateName(string aName) {
			return animator.GetCurrentAnimatorStateInfo (0).IsName (aName); 
		}
		
		/// <summary>
		/// The On and Off variants take no argument and only call the matching bool setter.
		/// </summary>
		public void boolBattleStartOn(){
			boolBattleStart(true);
		}
		public void boolBattleStartOff(){
			boolBattleStart(false);
		}
		public void boolBattleStart(bool flg){
			if (! IsValid()) {
				return;
			}
			animator.SetBool ("boolBattleStart", flg);
		}
		
		public void boolGachaOn(){
			boolGacha(true);
		}
		public void boolGachaOff(){
			boolGacha(false);
		}
		public void boolGacha(bool flg){
			if (! IsValid()) {
				return;
			}
			animator.SetBool ("boolGacha", flg);
		}
		
		public void boolErrorOn(){
			boolError(true);
		}
		public void boolErrorOff(){
			boolError(false);
		}
		public void boolError(bool flg){
			if (! IsValid()) {
				return;
			}
			animator.SetBool ("boolError", flg);
		}
		
		public void TrgLikeIt(){
			if (! IsValid()) {
				return;
			}
			
			animator.SetTrigger("TrgLikeIt");
		}

		public void TrgGachaIdle(){
			if (! IsValid()) {
				return;
			}
			
			animator.SetTrigger("GachaIdleTrigger");
		}

		public void TrgGachaAfter(){
			if (! IsValid()) {
				return;
			}
			
			animator.SetTrigger("GachaAfterTrigger");
		}
	}
}
