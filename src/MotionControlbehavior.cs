/*
 * Turns an NPC's NPCMotor off while the animator is in this state and back on when the state ends,
 * unless the NPC is dead.
 */
using UnityEngine;

public class MotionControlbehavior : StateMachineBehaviour {
    private PopulationEngine.NPCMotor npcMotor;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up once, then cached.
        if (!npcMotor)
        {
            npcMotor = animator.gameObject.GetComponent<PopulationEngine.NPCMotor>();
        }
        npcMotor.enabled = false;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!npcMotor)
        {
            npcMotor = animator.gameObject.GetComponent<PopulationEngine.NPCMotor>();
        }
        if (!npcMotor.isdead)
        {
            npcMotor.enabled = true;
        }
    }
}
