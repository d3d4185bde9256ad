// Stand-in for the crowd asset's NPC motor (PopulationEngine.NPCMotor), which can't be had here:
// only the death flag the scripts read; switching it on and off goes through Behaviour.enabled.
namespace PopulationEngine
{
    public class NPCMotor : UnityEngine.MonoBehaviour
    {
        public bool isdead;
    }
}
