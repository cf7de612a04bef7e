/*
 * Spins in place and, on any trigger entry, adds one point through the GameState singleton and
 * then removes itself.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    private float m_speed = 200;

    private void OnTriggerEnter()
    {
        Debug.Log("COLLIDED!!!");
        GameState.instance.UpdateScore(1);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, m_speed * Time.deltaTime);
    }
}
