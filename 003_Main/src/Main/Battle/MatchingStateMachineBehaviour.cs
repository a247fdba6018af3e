/*
 * Animator state callbacks for the matching sequence; most of them only log their own names.
 * Leaving a state is what starts the battle. It turns the animator off, sets MainControl blocking
 * on, sets the battle mode to multiplayer and switches to the Game scene with a black closing
 * transition.
 */
using UnityEngine;

namespace Main.Battle
{
	internal class MatchingStateMachineBehaviour : StateMachineBehaviour
	{
		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			base.OnStateMachineEnter(animator, stateMachinePathHash);
			Debug.Log("OnStateMachineEnter");
		}
		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			Debug.Log("OnStateMachineExit");
		}
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Debug.Log("OnStateEnter");
		}
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Debug.Log("OnStateExit");
			// Disabling the animator stops it from updating, so no further state exits run while
			// the scene change is underway.
			animator.enabled = false;
			Singleton<MainControl>.Instance.SetBlocking(true);
			// The mode is set before the scene change is requested.
			AcGameStatus.Instance.battleMode = AcGameStatus.EBattleMode.Multi;
			AcSceneManager.Instance.ChangeSceneWithCloseTransitionBlack("Game");
		}
		public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Debug.Log("OnStateIK");
		}
	}
}
