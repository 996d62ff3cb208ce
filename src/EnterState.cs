/*
 * Animator state behaviour whose OnStateEnter has no effect.
 */
using UnityEngine;

public class EnterState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
