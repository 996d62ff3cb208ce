// Stands in for part of Unity's engine: the Animator. It keeps the parameters and runs the
// controller that the host hands in as data: states, their behaviours and a clip's event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // Entered when its trigger is set (the trigger is used up) and left after its length, or
    // held while its float is above 0; its clip sends clipEvent once each loop.
    public class AnimatorState
    {
        public string name, trigger, whileAbove0, clipEvent;
        public float length;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    public class Animator : Behaviour
    {
        public AnimatorState[] states = new AnimatorState[0];
        public AnimatorState state;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public HashSet<string> triggers = new HashSet<string>();
        float time;

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;

        internal void Step()
        {
            time += Time.deltaTime;
            if (state?.trigger != null)
            {
                if (time < state.length)
                {
                    return;
                }
                Enter(null);
            }
            var next = states.FirstOrDefault(s => s.trigger != null ? triggers.Remove(s.trigger) : floats.GetValueOrDefault(s.whileAbove0) > 0);
            if (next != state)
            {
                Enter(next);
            }
            else if (state?.clipEvent != null && time >= state.length)
            {
                time -= state.length;
                gameObject.SendMessage(state.clipEvent);
            }
        }

        void Enter(AnimatorState next)
        {
            foreach (var b in state?.behaviours ?? new StateMachineBehaviour[0])
            {
                b.OnStateExit(this, new AnimatorStateInfo(), 0);
            }
            state = next;
            time = 0;
            foreach (var b in next?.behaviours ?? new StateMachineBehaviour[0])
            {
                b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }
}
