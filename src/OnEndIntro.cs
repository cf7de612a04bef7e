/*
 * Animator state behaviour: leaving its state calls GameState.StartGame, which ends the intro and
 * starts play.
 */
using UnityEngine;

public class OnEndIntro : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameState.instance.StartGame();
        Debug.Log("Intro finished.");
    }
}
