/*
 * Checks the pedestrian's animation rig and motor by playing the game through the shared Play
 * helpers. Each test first wipes saved progress with Fresh and starts story level 1 with
 * StartStory(0). It then moves the game on with Host actions and reads back the Animator IK values
 * or the NPCMotor's enabled flag.
 */
using PopulationEngine;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The characters: the pedestrian's IK and its motor during an animator state.</summary>
public class CharacterTests
{
    [Fact]
    public void WhileIKIsActiveTheLookAndTheHandArePinnedToTheirTargetsAndAfterItTheWeightsGoBack()
    {
        Fresh();
        StartStory(0);
        Host.Drive("pickup");
        var pedestrian = GameObject.Find("Pedestrian");
        var animator = pedestrian.GetComponent<Animator>();
        var car = GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().playerCar;
        var bag = GameObject.Find("Shopping Bag").transform;
        // Once the car reaches the pickup, the look weight is full and the look point is the
        // followed car's position.
        Assert.Equal((1f, car.position), (animator.lookAtWeight, animator.lookAtPosition));
        Assert.Equal((1f, 1f, bag.position), (animator.GetIKPositionWeight(AvatarIKGoal.RightHand),
            animator.GetIKRotationWeight(AvatarIKGoal.RightHand), animator.GetIKPosition(AvatarIKGoal.RightHand)));
        // Only the right hand is pinned, to the bag; the left hand stays unweighted.
        Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));

        pedestrian.GetComponent<IKControl>().ikActive = false;
        // The short wait lets the animator apply the switch before the weights are read back.
        Host.Wait(0.02f);
        Assert.Equal((0f, 0f, 0f), (animator.lookAtWeight, animator.GetIKPositionWeight(AvatarIKGoal.RightHand),
            animator.GetIKRotationWeight(AvatarIKGoal.RightHand)));
    }

    [Fact]
    public void TheMotorIsOffWhileTheStatePlaysAndComesBackAfterUnlessTheNpcIsDead()
    {
        Fresh();
        StartStory(0);
        var motor = GameObject.Find("Pedestrian").GetComponent<NPCMotor>();
        Host.Play("Pedestrian", "Wave");
        Assert.False(motor.enabled);
        Host.Play("Pedestrian", "Idle");
        Assert.True(motor.enabled);

        Host.Play("Pedestrian", "Wave");
        // The NPC dies while Wave still plays, so leaving that state must not turn the motor back
        // on.
        motor.isdead = true;
        Host.Play("Pedestrian", "Idle");
        Assert.False(motor.enabled);
    }
}
