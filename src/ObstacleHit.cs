/*
 * Any physical collision with this object ends the run through GameState.OnDead.
 */
using UnityEngine;

public class ObstacleHit : MonoBehaviour
{
    void OnCollisionEnter()
    {
        GameState.instance.OnDead();
    }
}
