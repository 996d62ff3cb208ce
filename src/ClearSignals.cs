/*
 * Animator state behaviour that clears the triggers named in Enters when its state starts and
 * those in Exits when it ends, so a trigger set earlier does not stay pending and fire a later
 * transition.
 */
using UnityEngine;

public class ClearSignals : StateMachineBehaviour
{

    public string[] Enters;
    public string[] Exits;


    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        foreach(var i in Enters)
        {
            animator.ResetTrigger(i);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        foreach(var i in Exits)
        {
            animator.ResetTrigger(i);
        }
    }


}
